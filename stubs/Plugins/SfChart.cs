// Stand-in for Syncfusion.SfChart.XForms, which is not served here. It draws nothing: a chart
// holds its axes, legend, behaviours and series, and each series is bound to its data through
// ItemsSourceProperty against the chart's BindingContext. Only the members TelvoRio sets.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        public SfChart()
        {
            Series.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                    foreach (ChartSeries series in e.NewItems)
                        SetInheritedBindingContext(series, BindingContext);
            };
        }

        public ChartTitle Title { get; set; }
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public ChartLegend Legend { get; set; }
        public ChartColorModel ColorModel { get; set; }
        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var series in Series)
                SetInheritedBindingContext(series, BindingContext);
        }
    }

    public class ChartTitle
    {
        public string Text { get; set; }
    }

    public abstract class ChartAxis
    {
        public bool ShowMajorGridLines { get; set; } = true;
        public double PlotOffset { get; set; }
        public double AxisLineOffset { get; set; }
        public ChartAxisTickStyle MajorTickStyle { get; set; }
        public ChartAxisLabelStyle LabelStyle { get; set; }
        public ChartLineStyle AxisLineStyle { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
    }

    public class ChartAxisTickStyle
    {
        public double TickSize { get; set; }
    }

    public class ChartAxisLabelStyle
    {
        public string LabelFormat { get; set; }
    }

    public class ChartLineStyle
    {
        public double StrokeWidth { get; set; }
    }

    public enum LegendPlacement { Bottom }

    public class ChartLegend
    {
        public LegendPlacement DockPosition { get; set; }
        public bool ToggleSeriesVisibility { get; set; }
        public double IconWidth { get; set; }
        public double IconHeight { get; set; }
    }

    public enum ChartColorPalette { Pineapple }

    public class ChartColorModel
    {
        public ChartColorPalette Palette { get; set; }
    }

    public abstract class ChartBehavior
    {
    }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public bool EnableSelectionZooming { get; set; }
    }

    public class ChartTooltipBehavior : ChartBehavior
    {
        public Color BackgroundColor { get; set; }
    }

    public enum ChartLegendIcon { Circle }

    public abstract class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Label, Color and the other series settings are plain properties here, not bindable ones
        /// as in Syncfusion's series, so only ItemsSource can be bound.
        /// </summary>
        public string Label { get; set; }
        public ChartLegendIcon LegendIcon { get; set; }
        public bool EnableTooltip { get; set; }
        public bool EnableAnimation { get; set; }
        public Color Color { get; set; }
        public DataTemplate TooltipTemplate { get; set; }
    }

    public abstract class XyDataSeries : ChartSeries
    {
        public double StrokeWidth { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public ChartDataMarker DataMarker { get; set; }
    }

    public class LineSeries : XyDataSeries
    {
    }

    public class SplineSeries : XyDataSeries
    {
    }

    public class ChartDataMarker
    {
        public double MarkerWidth { get; set; }
        public double MarkerHeight { get; set; }
        public bool ShowLabel { get; set; }
        public bool ShowMarker { get; set; }
        public Color MarkerBorderColor { get; set; }
        public double MarkerBorderWidth { get; set; }
        public Color MarkerColor { get; set; }
    }
}
