/*
 * Shows one BleDevice: the constructor binds the page to the device, and each menu handler opens
 * another page given that same device. The history handler first reloads the device's stored data
 * from the database by its GUID.
 */
using TelvoRio.Models;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsPage : ContentPage
    {
        /// <summary>
        /// Set only in the constructor and shared by every menu handler.
        /// </summary>
        BleDevice bleDevice ;

        public DetailsPage(BleDevice device)
        {
            InitializeComponent();
            bleDevice = device;
            BindingContext = device;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void GraphesMenuItem_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new datePick(bleDevice));
        }

        private void SettingsMenuItem_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Settings(bleDevice));
        }

        private async void MenuItem2_Clicked(object sender, EventArgs e)
        {
            // Replaces the whole collection before navigating, so the history page gets the
            // freshly loaded records.
            bleDevice.DataList = new ObservableCollection<CharacteresticData>(await App.Database.getCharacteresticDataByGuidAsync(bleDevice.GUID));
            await Navigation.PushAsync(new HistoriquePage(bleDevice));
        }
    }
}
