using TelvoRio.ModelViews;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraphesPage : ContentPage
    {

        public GraphesPage()
        {
            InitializeComponent();
            // A new view model is created per page instance, so each GraphesPage holds its own
            // data and commands.
            BindingContext = new GraphesPageModelView();
            // Labels sit between ticks, so each category label centers on its own band.
            ChartArea1.PrimaryAxis.LabelPlacement = LabelPlacement.BetweenTicks;
            ChartArea1.PrimaryAxis.LabelStyle.Font = Font.OfSize("Helvetica", 8).WithAttributes(FontAttributes.Bold);
            // Both axes get the same dashed grid, 5 units drawn and 3 skipped, in a very faint
            // color at alpha 0.075.
            ChartArea1.PrimaryAxis.MajorGridStyle = new ChartLineStyle()
            {
                StrokeDashArray = new double[] { 5, 3 },
                StrokeColor = new Color(62, 60, 215, 0.075f),
                StrokeWidth = 2
            };

            // A separate style object is made rather than sharing the primary axis one, so either
            // axis can be changed alone.
            ChartArea1.SecondaryAxis.MajorGridStyle = new ChartLineStyle()
            {
                StrokeDashArray = new double[] { 5, 3 },
                StrokeColor = new Color(62, 60, 215, 0.075f),
                StrokeWidth = 2
            };
        }

        /// <summary>
        /// Each call to the template factory builds a fresh panel bound to an item exposing Heure
        /// and AvgHumidity.
        /// </summary>
        private static DataTemplate CreateAverageHumidityTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    BackgroundColor = Color.Black
                };

                var title = new Label
                {
                    Text = "Moyenne humidité",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                // These Grid.SetRow calls only take effect inside a Grid; in this StackLayout the
                // order of Children.Add sets the layout.
                Grid.SetRow(title, 0);
                container.Children.Add(title);

                var separator = new BoxView
                {
                    Color = Color.White,
                    HeightRequest = 0.75,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(separator, 1);
                container.Children.Add(separator);

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Black,
                    Spacing = 0,
                    Padding = new Thickness(3),
                    Margin = new Thickness(0)
                };

                var hour = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                hour.SetBinding(Label.TextProperty, new Binding("Heure"));
                row.Children.Add(hour);

                var average = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                // The format puts the separator inside the value text and rounds to one decimal,
                // so 47.26 shows as " :  47.3%".
                average.SetBinding(Label.TextProperty, new Binding("AvgHumidity", stringFormat: " :  {0:F1}%"));
                row.Children.Add(average);

                container.Children.Add(row);
                return container;
            });
        }

        /// <summary>
        /// Runs the view model's UpdateCommand with a null parameter, so the page must keep a
        /// GraphesPageModelView as its BindingContext or the cast throws.
        /// </summary>
        public void Update()
        {
            ((GraphesPageModelView)BindingContext).UpdateCommand.Execute(null);
        }
    }

}
