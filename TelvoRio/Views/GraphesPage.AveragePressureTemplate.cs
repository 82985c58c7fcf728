/*
 * Builds the view for one average-pressure entry: a black vertical stack with a centred white
 * title, a thin white rule, then a row showing an hour on the left and a pressure value on the
 * right. Both values come from bindings, so they resolve against whatever BindingContext the
 * returned root receives. Each call creates a new, unshared tree of views.
 */
using Xamarin.Forms;

namespace TelvoRio.Views
{
    public partial class GraphesPage : ContentPage
    {
        private static View CreateAveragePressureTemplate()
        {
            var root = new StackLayout
            {
                BackgroundColor = Color.Black
            };

            var titleLabel = new Label
            {
                Text = "Moyenne Pression",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Helvetica",
                Margin = new Thickness(0),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            Grid.SetRow(titleLabel, 0);
            // A vertical StackLayout places children in the order they are added, so the title,
            // rule and value row appear in this call order.
            root.Children.Add(titleLabel);

            // The 0.75 height request makes this BoxView render as a hairline divider under the
            // title.
            var separator = new BoxView
            {
                Color = Color.White,
                HeightRequest = 0.75D,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(separator, 1);
            root.Children.Add(separator);

            var valuesLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Spacing = 0D,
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
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            hourLabel.SetBinding(Label.TextProperty, new Binding("Heure"));
            valuesLayout.Children.Add(hourLabel);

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
            // The format wraps the raw value, so an AvgPressure of 1013.2 displays as " :  1013.2
            // hPa" beside the hour.
            pressureLabel.SetBinding(Label.TextProperty, new Binding("AvgPressure", stringFormat: " :  {0} hPa"));
            valuesLayout.Children.Add(pressureLabel);

            root.Children.Add(valuesLayout);
            return root;
        }
    }
}
