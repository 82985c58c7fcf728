/*
 * Builds a black tile for a chart or list item that shows a bold white title, a thin white rule
 * and a row that pairs the measurement hour with the minimum humidity. The row's labels bind to
 * the Heure and MinHumidity properties of the item the template is applied to, so that object must
 * expose both for any values to appear. Because the property is expression-bodied, each read
 * returns a new DataTemplate, and its factory builds a fresh set of views each time it runs.
 */
using TelvoRio.ModelViews;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    public partial class GraphesPage : ContentPage
    {
        /// <summary>
        /// Template showing the minimum humidity and the hour it was measured.
        /// </summary>
        private static DataTemplate MinHumidityTemplate => new DataTemplate(() =>
        {
            // Vertical stack that shows the title, then the rule, then the value row, in the order
            // the children are added below.
            var container = new StackLayout
            {
                BackgroundColor = Color.Black
            };

            var titleLabel = new Label
            {
                Text = "Min Humidité",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Helvetica",
                Margin = new Thickness(0),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            Grid.SetRow(titleLabel, 0);
            container.Children.Add(titleLabel);

            // A HeightRequest of 0.75 draws a hairline, and FillAndExpand stretches it across the
            // tile's width.
            var separator = new BoxView
            {
                Color = Color.White,
                HeightRequest = 0.75,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(separator, 1);
            container.Children.Add(separator);

            // Zero spacing and margin with 3-unit padding keep the two value labels close to the
            // tile's edges.
            var valueLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Spacing = 0,
                Padding = new Thickness(3),
                Margin = new Thickness(0)
            };

            // StartAndExpand here and EndAndExpand on the humidity label push the hour to the left
            // and the value to the right, leaving the free space between them.
            var hourLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Helvetica",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            hourLabel.SetBinding(Label.TextProperty, new Binding("Heure"));
            valueLayout.Children.Add(hourLabel);

            var minHumidityLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Helvetica",
                Margin = new Thickness(0),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            // The format adds a separator before the value and a percent sign after it, so a
            // MinHumidity of 42 displays as " :  42%".
            minHumidityLabel.SetBinding(Label.TextProperty, new Binding("MinHumidity", stringFormat: " :  {0}%"));
            valueLayout.Children.Add(minHumidityLabel);

            container.Children.Add(valueLayout);

            return container;
        });
    }
}
