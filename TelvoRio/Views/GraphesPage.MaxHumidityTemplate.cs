/*
 * Builds a reusable Xamarin.Forms DataTemplate whose views show a "Max Humidité" title, a thin
 * white rule and a row pairing an hour with a maximum humidity percentage, all white bold micro
 * text on black. The labels in the row take their text through bindings on the BindingContext, so
 * the same template works for any object exposing Heure and MaxHumidity properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using Plugin.BLE.Abstractions.Contracts;
using TelvoRio.ModelViews;
using Syncfusion.SfRangeSlider.XForms;

namespace TelvoRio.Views
{
    public partial class GraphesPage : ContentPage
    {
        private static DataTemplate CreateMaxHumidityTemplate()
        {
            // The lambda runs each time the template is inflated, so every item gets its own fresh
            // set of controls rather than sharing views.
            return new DataTemplate(() =>
            {
                StackLayout stackLayout = new StackLayout();
                stackLayout.BackgroundColor = Color.Black;

                Label maxHumidityText = new Label()
                {
                    Text = "Max Humidité",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                Grid.SetRow(maxHumidityText, 0);
                // Inside a StackLayout, vertical order comes from the order children are added:
                // title, separator, then the data row.
                stackLayout.Children.Add(maxHumidityText);

                // HeightRequest 0.75 makes the box a hairline divider.
                BoxView separator = new BoxView()
                {
                    Color = Color.White,
                    HeightRequest = 0.75,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(separator, 1);
                stackLayout.Children.Add(separator);

                StackLayout humidityInformation = new StackLayout();
                humidityInformation.Orientation = StackOrientation.Horizontal;
                humidityInformation.VerticalOptions = LayoutOptions.FillAndExpand;
                humidityInformation.BackgroundColor = Color.Black;
                // Zero spacing with 3-unit padding keeps the two labels tight against the row
                // edges.
                humidityInformation.Spacing = 0;
                humidityInformation.Padding = new Thickness(3);
                humidityInformation.Margin = new Thickness(0);

                // StartAndExpand pushes the hour to the left while the humidity label's
                // EndAndExpand pushes it right, splitting the row between them.
                Label hour = new Label()
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };

                var hourBinding = new Binding();
                hourBinding.Path = "Heure";
                hour.SetBinding(Label.TextProperty, hourBinding);

                humidityInformation.Children.Add(hour);

                Label maxHumidity = new Label()
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };

                var maxHumidityBinding = new Binding();
                // StringFormat wraps the bound value, so a MaxHumidity of 65 displays as " :
                // 65%".
                maxHumidityBinding.StringFormat = " :  {0}%";
                maxHumidityBinding.Path = "MaxHumidity";
                maxHumidity.SetBinding(Label.TextProperty, maxHumidityBinding);

                humidityInformation.Children.Add(maxHumidity);

                // Added last, so the data row sits below the separator.
                stackLayout.Children.Add(humidityInformation);

                return stackLayout;
            });
        }
    }
}
