/*
 * Builds a data template that renders a black card with a bold "Min Temp" heading, a thin white
 * rule, and a row pairing an item's hour with its minimum temperature. Each label reads the bound
 * item's Heure and MinTemp properties.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Licensing;
using TelvoRio.ModelViews;

namespace TelvoRio.Views
{
    public partial class GraphesPage : ContentPage
    {
        /**
         * <summary>
         *  Builds the template showing the hour and the minimum temperature of a point.
         * </summary>
         */
        private DataTemplate CreateMinTemperatureTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every item gets
            // its own view tree, and the bindings resolve against whatever BindingContext that
            // view receives.
            return new DataTemplate(() =>
            {
                var root = new StackLayout
                {
                    BackgroundColor = Color.Black
                };

                var title = new Label
                {
                    Text = "Min Temp",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                Grid.SetRow(title, 0);
                // The StackLayout stacks its children top to bottom in the order they are added:
                // title, then separator, then the hour/value row.
                root.Children.Add(title);

                // A HeightRequest of 0.75 with fill options draws a hairline white rule across the
                // card's width.
                var separator = new BoxView
                {
                    Color = Color.White,
                    HeightRequest = 0.75,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(separator, 1);
                root.Children.Add(separator);

                // The row uses zero spacing so that only the two labels' expand options position
                // them, and the 3-unit padding keeps the text off the card edges.
                var line = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Black,
                    Spacing = 0,
                    Padding = new Thickness(3),
                    Margin = new Thickness(0)
                };

                // StartAndExpand here and EndAndExpand on the value label split the spare width,
                // pushing the hour to the left and the temperature to the right.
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
                line.Children.Add(hour);

                var value = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                // With a MinTemp of 12.5, the format string displays " :  12.5°C".
                value.SetBinding(Label.TextProperty, new Binding("MinTemp", stringFormat: " :  {0}°C"));
                line.Children.Add(value);

                root.Children.Add(line);
                return root;
            });
        }
    }
}
