/*
 * Lists the BLE devices held by the shared App.BleService and shows their count in the title. A
 * Bluetooth-off panel or the list is shown according to the adapter state, checked at construction
 * and again on every StateChanged event. Selecting a device opens its details page, and
 * pull-to-refresh restarts the scan. Synchronize pauses scanning, uploads data through
 * App.SynchroService, reports the outcome and then scans again.
 */
using System;
using System.Collections.ObjectModel;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelvoRio.Models;
using TelvoRio.ModelViews;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace TelvoRio.Views
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Holds the same collection instance as the service, so the ListView shows devices as the
        /// service adds them.
        /// </summary>
        ObservableCollection<BleDevice> bleDevicesList;
       
        public MainPage()
        {
            InitializeComponent();

            bleDevicesList =  App.BleService.BleDevicesList;

            
            if (App.BleService.ble.State == BluetoothState.Off)
            {
                this.GridBluetooth.IsVisible = true;
                this.GridListView.IsVisible = false;
                this.BluetoothStateLabel.Text = "Bluetooth désactivé";

            }
            else
            {
                this.GridBluetooth.IsVisible = false;
                this.GridListView.IsVisible = true;
            }

            Title = "Capteurs détectés (" + bleDevicesList.Count + ")";
            lv_deviceList.ItemsSource = bleDevicesList;



            // The title count set below would otherwise stay fixed, so it is recomputed each time
            // a row appears.
            lv_deviceList.ItemAppearing += (object sender, ItemVisibilityEventArgs e) =>
            {
                Title = "Capteurs détectés (" + bleDevicesList.Count + ")";
            };

            // Repeats the constructor's check so the panels follow later changes. Any state other
            // than Off shows the list.
            App.BleService.ble.StateChanged +=
                (s, c) =>
                {
                    if (App.BleService.ble.State == BluetoothState.Off)
                    {
                        this.GridBluetooth.IsVisible = true;
                        this.GridListView.IsVisible = false;
                        this.BluetoothStateLabel.Text = "Bluetooth désactivé";
                    }
                    else
                    {
                        this.GridBluetooth.IsVisible = false;
                        this.GridListView.IsVisible = true;
                    }
                };

            

        }

        void lv_deviceList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            var device = e.SelectedItem as BleDevice;
            if (device != null)
            {
                Navigation.PushAsync(new DetailsPage(device));
            }
            // Clearing the selection lets the same device be tapped again. It also re-raises this
            // handler with a null item, which the check above ignores.
            lv_deviceList.SelectedItem = null;
            
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        void OnRefresh(object sender, EventArgs e)
        {
            App.BleService.RefreshScan();
            // Called right after RefreshScan returns, so the spinner stops without waiting for new
            // devices.
            lv_deviceList.EndRefresh();
        }

        async void Synchronize_Clicked(object sender, EventArgs e)
        {
            // Scanning is paused during the upload and restarted at the end whatever the result.
            if (App.BleService.adapter.IsScanning)
                await App.BleService.adapter.StopScanningForDevicesAsync();

            int ret = await App.SynchroService.SynchroniseDataToWebServerAsync(20);

            // 0 shows a no-Internet alert and 1 a completion alert. Any other value shows nothing.
            if (ret == 0)
            {
                await DisplayAlert("Alert", "Pas de connexion Internet ", "OK");
            }
            else if (ret == 1)
            {
                await DisplayAlert("", "Synchronisation terminée", "OK");
            }

            await App.BleService.adapter.StartScanningForDevicesAsync();
        }

        void DisplayBluetoothOff()
        {

        }

        
        void OnActivate_Clicked(object sender, EventArgs e)
        {
            
            // Delegates to the App.enableBlth service. The panels switch only when StateChanged
            // fires.
            App.enableBlth.EnableBluetooth();
            
        }

    }

}
