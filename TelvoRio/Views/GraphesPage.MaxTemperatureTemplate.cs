/*
 * Builds a reusable Xamarin.Forms DataTemplate for a small black "Max Temp" card in white bold
 * Helvetica at micro font size. The card stacks a fixed title, a thin white rule, and a row that
 * shows the item's Heure on the left and its MaxTemp on the right. The two values come from
 * bindings, so whatever object the template is applied to supplies them through its
 * BindingContext.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    public partial class GraphesPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new template, and the factory lambda runs once per view the template
        /// creates, so no controls are shared between cards.
        /// </summary>
        private static DataTemplate CreateMaxTempTemplate()
        {
            return new DataTemplate(() =>
            {
                // Looked up inside the factory, so every card's three labels share one
                // platform-specific micro size.
                var microSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

                var container = new StackLayout
                {
                    BackgroundColor = Color.Black
                };

                var titleLabel = new Label
                {
                    Text = "Max Temp",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = microSize
                };
                Grid.SetRow(titleLabel, 0);
                container.Children.Add(titleLabel);

                // The 0.75 height request gives a hairline divider between the title and the
                // values.
                var separator = new BoxView
                {
                    Color = Color.White,
                    HeightRequest = 0.75,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(separator, 1);
                container.Children.Add(separator);

                // Because the hour label uses StartAndExpand and the temperature uses
                // EndAndExpand, the two values are pushed to opposite edges of the row.
                var valueRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Black,
                    Spacing = 0,
                    Padding = new Thickness(3),
                    Margin = new Thickness(0)
                };

                var hourLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    FontSize = microSize
                };
                // The binding has no explicit source, so "Heure" is read from the BindingContext
                // inherited by the card.
                hourLabel.SetBinding(Label.TextProperty, new Binding("Heure"));
                valueRow.Children.Add(hourLabel);

                var maxTempLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Helvetica",
                    Margin = new Thickness(0),
                    FontSize = microSize
                };
                // For example, a MaxTemp of 31.5 is displayed as " :  31.5°C".
                maxTempLabel.SetBinding(Label.TextProperty, new Binding("MaxTemp", stringFormat: " :  {0}°C"));
                valueRow.Children.Add(maxTempLabel);

                // The row is added last, so it appears below the divider.
                container.Children.Add(valueRow);

                return container;
            });
        }
    }
}
