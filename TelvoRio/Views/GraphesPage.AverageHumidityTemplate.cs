/*
 * Builds a reusable data template that renders one hourly humidity average as a black card: a
 * centred bold title, a thin white separator line and a row pairing the hour with the average. The
 * template's factory lambda builds a fresh set of views for each item it is applied to. The two
 * value labels take their text from the item's binding context through the Heure and AvgHumidity
 * properties, so the bound item must expose both names for the row to show values.
 */
using TelvoRio.ModelViews;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    public partial class GraphesPage : ContentPage
    {

        /// <summary>
        /// Uses no page state, and each call returns a new DataTemplate object.
        /// </summary>
        private static DataTemplate CreateAverageHumidityTemplate()
        {
            // This lambda is the template's view factory; nothing inside it runs until the
            // template is applied to an item.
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

                // StartAndExpand here and EndAndExpand on the average label push the two labels to
                // opposite ends of the horizontal row.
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
                // F1 rounds to one decimal, so an AvgHumidity of 42.37 displays as " :  42.4%",
                // with the colon text leading away from the hour on its left.
                average.SetBinding(Label.TextProperty, new Binding("AvgHumidity", stringFormat: " :  {0:F1}%"));
                row.Children.Add(average);

                // The row is appended last, so it sits below the title and separator in the
                // vertical container.
                container.Children.Add(row);
                return container;
            });
        }
    }

}
