/*
 * Builds the history page entirely in code: a vertical scroll view holds a stack of three charts
 * for temperature, humidity and pressure, each with min, average and max series. Nine tooltip
 * templates are created first and stored in the stack's resources, then handed directly to the
 * series. CreateChart gives each chart the same axes, legend and behaviours, and CreateSeries
 * gives each series the same styling and binding.
 */
using TelvoRio.Interfaces;
using TelvoRio.ModelViews;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    public partial class GraphesPage : ContentPage
    {
        private StackLayout stack;
        private SfChart LineChartTemperature;
        private SfChart LineChartHumidity;
        private SfChart LineChartPressure;
        private SplineSeries lineSeriesMinTemperature;
        private SplineSeries lineSeriesAvgTemperature;
        private SplineSeries lineSeriesMaxTemperature;
        private SplineSeries lineSeriesMinHumidity;
        private SplineSeries lineSeriesAvgHumidity;
        private SplineSeries lineSeriesMaxHumidity;
        private LineSeries lineSeriesMinPressure;
        private LineSeries lineSeriesAvgPressure;
        private SplineSeries lineSeriesMaxPressure;
        /// <summary>
        /// Each of these is the very object CreateChart assigns to that chart's y-axis LabelStyle,
        /// so changing one restyles that chart's value labels.
        /// </summary>
        private ChartAxisLabelStyle secondaryAxisLabelStyleTemp;
        private ChartAxisLabelStyle secondaryAxisLabelStyleHumidity;
        private ChartAxisLabelStyle secondaryAxisLabelStylePressure;

        public GraphesPage()
        {
            // Calls the private InitializeComponent below, which builds the whole visual tree.
            InitializeComponent();
        }

        /// <summary>
        /// The templates are registered under keys, but the series get them as arguments, so those
        /// keys are not what wires the tooltips here.
        /// </summary>
        private void InitializeComponent()
        {
            var scrollView = new ScrollView { Orientation = ScrollOrientation.Vertical };
            stack = new StackLayout();
            var resources = new ResourceDictionary();
            stack.Resources = resources;

            var toolTipTemplate1 = CreateMinTemperatureTemplate();
            resources.Add("toolTipTemplate1", toolTipTemplate1);

            var toolTipTemplate2 = CreateAverageTemperatureTemplate();
            resources.Add("toolTipTemplate2", toolTipTemplate2);

            var toolTipTemplate3 = CreateMaxTempTemplate();
            resources.Add("toolTipTemplate3", toolTipTemplate3);

            var toolTipTemplate4 = MinHumidityTemplate;
            resources.Add("toolTipTemplate4", toolTipTemplate4);

            var toolTipTemplate5 = CreateAverageHumidityTemplate();
            resources.Add("toolTipTemplate5", toolTipTemplate5);

            var toolTipTemplate6 = CreateMaxHumidityTemplate();
            resources.Add("toolTipTemplate6", toolTipTemplate6);

            var toolTipTemplate7 = CreateMinPressureTemplate();
            resources.Add("toolTipTemplate7", toolTipTemplate7);

            var toolTipTemplate8 = new DataTemplate(CreateAveragePressureTemplate);
            resources.Add("toolTipTemplate8", toolTipTemplate8);

            var toolTipTemplate9 = new DataTemplate(LoadMaxPressureTemplate);
            resources.Add("toolTipTemplate9", toolTipTemplate9);

            Title = "Historique";

            LineChartTemperature = CreateChart("Historique temperature d'une journée", out secondaryAxisLabelStyleTemp);
            lineSeriesMinTemperature = CreateSeries<SplineSeries>("MinTemp", "Min Temp", Color.Blue, true, toolTipTemplate1);
            LineChartTemperature.Series.Add(lineSeriesMinTemperature);
            lineSeriesAvgTemperature = CreateSeries<SplineSeries>("AvgTemp", "Moy Temp", Color.MediumAquamarine, true, toolTipTemplate2);
            LineChartTemperature.Series.Add(lineSeriesAvgTemperature);
            lineSeriesMaxTemperature = CreateSeries<SplineSeries>("MaxTemp", "Max Temp", Color.MediumVioletRed, true, toolTipTemplate3);
            LineChartTemperature.Series.Add(lineSeriesMaxTemperature);
            stack.Children.Add(LineChartTemperature);

            LineChartHumidity = CreateChart("Historique humidité d'une journée", out secondaryAxisLabelStyleHumidity);
            lineSeriesMinHumidity = CreateSeries<SplineSeries>("MinHumidity", "Min Hum", Color.Blue, false, toolTipTemplate4);
            LineChartHumidity.Series.Add(lineSeriesMinHumidity);
            lineSeriesAvgHumidity = CreateSeries<SplineSeries>("AvgHumidity", "Moy Hum", Color.ForestGreen, false, toolTipTemplate5);
            LineChartHumidity.Series.Add(lineSeriesAvgHumidity);
            lineSeriesMaxHumidity = CreateSeries<SplineSeries>("MaxHumidity", "Max Hum", Color.MediumVioletRed, true, toolTipTemplate6);
            LineChartHumidity.Series.Add(lineSeriesMaxHumidity);
            stack.Children.Add(LineChartHumidity);

            LineChartPressure = CreateChart("Historique pression d'une journée", out secondaryAxisLabelStylePressure);
            lineSeriesMinPressure = CreateSeries<LineSeries>("MinPressure", "Min Pres", Color.Blue, false, toolTipTemplate7);
            LineChartPressure.Series.Add(lineSeriesMinPressure);
            lineSeriesAvgPressure = CreateSeries<LineSeries>("AvgPressure", "Moy Pres", Color.ForestGreen, false, toolTipTemplate8);
            LineChartPressure.Series.Add(lineSeriesAvgPressure);
            lineSeriesMaxPressure = CreateSeries<SplineSeries>("MaxPressure", "Max Pres", Color.MediumVioletRed, true, toolTipTemplate9);
            LineChartPressure.Series.Add(lineSeriesMaxPressure);
            stack.Children.Add(LineChartPressure);

            scrollView.Content = stack;
            Content = scrollView;
        }

        /// <summary>
        /// Sets up category hour labels on x and numeric values on y with the axis line and ticks
        /// hidden; the legend lets the user hide a series by tapping it.
        /// </summary>
        private static SfChart CreateChart(string title, out ChartAxisLabelStyle secondaryLabelStyle)
        {
            secondaryLabelStyle = new ChartAxisLabelStyle();
            var chart = new SfChart
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 400,
                Title = new ChartTitle { Text = title },
                PrimaryAxis = new CategoryAxis
                {
                    ShowMajorGridLines = false,
                    PlotOffset = 10,
                    AxisLineOffset = 10,
                    MajorTickStyle = new ChartAxisTickStyle { TickSize = 10 }
                },
                SecondaryAxis = new NumericalAxis
                {
                    LabelStyle = secondaryLabelStyle,
                    AxisLineStyle = new ChartLineStyle { StrokeWidth = 0 },
                    MajorTickStyle = new ChartAxisTickStyle { TickSize = 0 }
                },
                Legend = new ChartLegend
                {
                    DockPosition = LegendPlacement.Bottom,
                    ToggleSeriesVisibility = true,
                    IconWidth = 14,
                    IconHeight = 14
                },
                ColorModel = new ChartColorModel { Palette = ChartColorPalette.Pineapple }
            };
            chart.ChartBehaviors.Add(new ChartZoomPanBehavior { EnableSelectionZooming = true });
            // The background is transparent, so each series' tooltip template draws what the user
            // sees.
            chart.ChartBehaviors.Add(new ChartTooltipBehavior { BackgroundColor = Color.Transparent });
            return chart;
        }

        /// <summary>
        /// Works for any XyDataSeries with a parameterless constructor; the page uses both
        /// SplineSeries and LineSeries.
        /// </summary>
        private static T CreateSeries<T>(string yPath, string label, Color color, bool enableAnimation, DataTemplate toolTipTemplate)
            where T : XyDataSeries, new()
        {
            var series = new T
            {
                StrokeWidth = 3,
                XBindingPath = "Heure",
                YBindingPath = yPath,
                LegendIcon = ChartLegendIcon.Circle,
                Label = label,
                EnableTooltip = true,
                EnableAnimation = enableAnimation,
                Color = color,
                TooltipTemplate = toolTipTemplate,
                DataMarker = new ChartDataMarker
                {
                    MarkerWidth = 10,
                    MarkerHeight = 10,
                    ShowLabel = false,
                    ShowMarker = true,
                    MarkerBorderColor = color,
                    MarkerBorderWidth = 2,
                    MarkerColor = Color.White
                }
            };
            // All nine series bind to the same LineDataHistory collection and differ only in their
            // Y path, e.g. MinTemp plotted against Heure.
            series.SetBinding(ChartSeries.ItemsSourceProperty, "LineDataHistory");
            return series;
        }
    }
}
