using System;
using TelvoRio.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class datePick : ContentPage
    {
        BleDevice device;
        DateTime date;
        public datePick(BleDevice device)
        {
            InitializeComponent();
            this.device = device;
            date = dayDatePicker.Date;
        }

        /// <summary>
        /// Only fires when the picked day changes. Until then, date keeps the day the picker showed
        /// when the page opened.
        /// </summary>
        void OnDateSelected(object sender, DateChangedEventArgs args)
        {

            date = dayDatePicker.Date;
        }

        void OnValidate(object sender, EventArgs e)
        {

            Navigation.PushAsync(new GraphesPage(device, date));
        }
    }
}
