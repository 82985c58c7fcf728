/*
 * Builds a reusable item template that shows a fixed "Min Pression" heading, a thin white rule,
 * and one row pairing a time with a pressure value. Each time the template is instantiated, its
 * factory lambda creates a fresh black stack of controls. The time and pressure labels read their
 * text through bindings to the item's `Heure` and `MinPressure` properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelvoRio.ModelViews;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions;
using Plugin.BLE ;
using System.Net.Http;
using Plugin.Connectivity;
using Plugin.LocalNotifications;
using Plugin.SimpleAudioPlayer;


namespace TelvoRio.Views
{
    /// <summary>
    /// Page to show Graphes view.
    /// </summary>
    public partial class GraphesPage : ContentPage
    {
        /// <summary>
        /// Builds the item template showing the minimum pressure and its time.
        /// </summary>
        private static DataTemplate CreateMinPressureTemplate()
        {
            // The lambda runs once for every visual the template creates, so each item gets its
            // own controls rather than sharing one instance.
            return new DataTemplate(() =>
            {
                // The platform's micro font size is read once per instantiation and reused for all
                // three labels, which keeps their text the same size.
                double microSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

                var root = new StackLayout
                {
                    BackgroundColor = Color.Black
                };

                var title = new Label
                {
                    Text = "Min Pression",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = microSize
                };
                Grid.SetRow(title, 0);
                root.Children.Add(title);

                var separator = new BoxView
                {
                    Color = Color.White,
                    HeightRequest = 0.75,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(separator, 1);
                root.Children.Add(separator);

                // The horizontal row holds the two bound labels; zero spacing and a 3-unit padding
                // keep them tight against the edges.
                var line = new StackLayout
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
                    FontSize = microSize
                };
                // Resolved against the item's binding context; if `Heure` is missing, the label
                // stays empty.
                hour.SetBinding(Label.TextProperty, new Binding("Heure"));
                line.Children.Add(hour);

                // `EndAndExpand` here, with `StartAndExpand` on the hour label, pushes the two
                // labels to opposite ends of the row.
                var pressure = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = microSize
                };
                // The format string wraps the raw value, so a `MinPressure` of 1013 displays as "
                // :  1013 hPa".
                pressure.SetBinding(Label.TextProperty, new Binding("MinPressure", stringFormat: " :  {0} hPa"));
                line.Children.Add(pressure);

                root.Children.Add(line);
                return root;
            });
        }
    }
}
