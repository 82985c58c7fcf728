/*
 * Builds a reusable Xamarin.Forms DataTemplate for a small black card that shows an average
 * temperature. The card has a bold "Moy Temp" header, a thin white rule, and a row with the item's
 * "Heure" value on the left and its "AvgTemp" value on the right. Both values come from the
 * binding context of the item each instance is created for.
 */
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfRangeSlider.XForms;
using TelvoRio.ModelViews;

namespace TelvoRio.Views
{
    public partial class GraphesPage : ContentPage
    {
        /// <summary>
        /// Static and stateless, so every call returns a new template built from the same factory.
        /// </summary>
        private static DataTemplate CreateAverageTemperatureTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every item gets
            // its own label and layout objects rather than sharing them.
            return new DataTemplate(() =>
            {
                // All labels share this one platform-dependent Micro size, computed per instance.
                double microSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

                var title = new Label
                {
                    Text = "Moy Temp",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = microSize
                };
                Grid.SetRow(title, 0);

                var separator = new BoxView
                {
                    Color = Color.White,
                    HeightRequest = 0.75,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(separator, 1);

                var hourLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    FontSize = microSize
                };
                // "Heure" is shown as-is, with no format applied.
                hourLabel.SetBinding(Label.TextProperty, new Binding("Heure"));

                var averageLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = microSize
                };
                // F1 rounds to one decimal; for example, an AvgTemp of 21.456 displays as " :
                // 21.5°C". The leading space and colon separate it from the hour text.
                averageLabel.SetBinding(Label.TextProperty, new Binding("AvgTemp", stringFormat: " :  {0:F1}°C"));

                // Because the two labels use StartAndExpand and EndAndExpand, they sit at opposite
                // ends of this horizontal row.
                var valuesRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Black,
                    Spacing = 0,
                    Padding = new Thickness(3),
                    Margin = new Thickness(0)
                };
                valuesRow.Children.Add(hourLabel);
                valuesRow.Children.Add(averageLabel);

                // The root stacks its children vertically in the order they are added.
                var root = new StackLayout
                {
                    BackgroundColor = Color.Black
                };
                root.Children.Add(title);
                root.Children.Add(separator);
                root.Children.Add(valuesRow);
                return root;
            });
        }
    }
}
