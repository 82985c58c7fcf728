using Syncfusion.XForms.ComboBox;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelvoRio.Models;
using TelvoRio.ModelViews;

namespace TelvoRio.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistoryDevicesPage : ContentPage
	{

        /// <summary>
        /// The date starts as the day the picker shows when the page opens and the sensor stays null
        /// until the user picks one; the validate step passes them on as they are.
        /// </summary>
        private DateTime dateSelected;
        private BleDevice deviceSelected;

        public HistoryDevicesPage()
		{
			InitializeComponent ();

            selectedDevice.BindingContext = new DevicesModalView(App.BleService.BleDevicesList);
            dateSelected = dayDatePicker.Date;
        }



        private void comboBoxDevice_SelectionChanged(Object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            deviceSelected = comboBoxDevice.SelectedItem as BleDevice;
        }


        void OnDateSelected(object sender, DateChangedEventArgs args)
        {
            dateSelected = dayDatePicker.Date;
        }

        /// <summary>
        /// Opens the graph page for whichever sensor and day were chosen last.
        /// </summary>
        void OnValidate(object sender, EventArgs e)
        {
            Navigation.PushAsync(new GraphesPage(deviceSelected,dateSelected));
        }

    }
}
