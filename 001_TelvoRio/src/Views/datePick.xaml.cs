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
        }

        /// <summary>
        /// Only fires when the picked day changes. Until then, date keeps its default value.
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
