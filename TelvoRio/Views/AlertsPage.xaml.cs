/*
 * Loads saved alerts from the app database for the devices in the BLE service's list and shows
 * them in a list view. The device collection is captured in the constructor. Each appearance
 * reloads the alerts and sets the header text by whether any came back. Pull-to-refresh only
 * replaces the items and stops the spinner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelvoRio.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertsPage : ContentPage
    {
        private ObservableCollection<BleDevice> bleDevicesList;

        public AlertsPage()
        {
            InitializeComponent();

            bleDevicesList = App.BleService.BleDevicesList;
        }


        void lv_AlertsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if(e.SelectedItem is BleDevice bledevice)
            {
                DisplayAlert("", "", "");
            }
            // Clearing the selection lets the same row be tapped again, because ItemSelected fires
            // only when the selection changes.
            lv_AlertsList.SelectedItem = null;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // ToList copies the current devices into a new list, so the query gets a fixed
            // snapshot.
            List<Alert> alerts = await App.Database.GetListAlerts(bleDevicesList.ToList());

            if (alerts.Count() == 0)
            {
                Alerts_info.Text = "Il n'ya pas d'alertes sauvergardées pour cette journée";
            } else
            {
                Alerts_info.Text = "Alertes sauvegardées de la journée ";
            }

            lv_AlertsList.ItemsSource = alerts;
        }

        async void OnRefresh(object sender, EventArgs e)
        {
            List<Alert> alerts = await App.Database.GetListAlerts(bleDevicesList.ToList());

            lv_AlertsList.ItemsSource = alerts;
            // Without this the pull-to-refresh indicator keeps spinning after the reload.
            lv_AlertsList.IsRefreshing = false;
        }
    }
}
