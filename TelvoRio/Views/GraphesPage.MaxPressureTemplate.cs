/*
 * Builds a black card with a bold centred "Max Pression" title, a thin white rule, and a row
 * showing a time and a pressure value. Both values come from data binding, so the result shows
 * data only once a caller assigns a BindingContext with Heure and MaxPressure properties. The
 * finished view is returned as a plain object.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    public partial class GraphesPage : ContentPage
    {
        /// <summary>
        /// Static and uncached, so each call builds a new view tree that is not shared with any
        /// other caller.
        /// </summary>
        private static object LoadMaxPressureTemplate()
        {
            var layout = new StackLayout
            {
                BackgroundColor = Color.Black
            };

            var titleLabel = new Label
            {
                Text = "Max Pression",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Helvetica",
                Margin = new Thickness(0),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            Grid.SetRow(titleLabel, 0);
            layout.Children.Add(titleLabel);

            var separator = new BoxView
            {
                Color = Color.White,
                HeightRequest = 0.75,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(separator, 1);
            layout.Children.Add(separator);

            // Zero spacing keeps the row compact, while the two labels' StartAndExpand and
            // EndAndExpand options push the time to the left edge and the pressure to the right.
            var valueLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Spacing = 0,
                Padding = new Thickness(3),
                Margin = new Thickness(0)
            };

            var timeLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Helvetica",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            // The path resolves against the BindingContext the caller assigns; without a matching
            // Heure property the label shows no text.
            timeLabel.SetBinding(Label.TextProperty, "Heure");
            valueLayout.Children.Add(timeLabel);

            var pressureLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Helvetica",
                Margin = new Thickness(0),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            // With MaxPressure set to 1013, the format produces " :  1013 hPa".
            pressureLabel.SetBinding(Label.TextProperty, "MaxPressure", stringFormat: " :  {0} hPa");
            valueLayout.Children.Add(pressureLabel);

            layout.Children.Add(valueLayout);
            return layout;
        }
    }
}
