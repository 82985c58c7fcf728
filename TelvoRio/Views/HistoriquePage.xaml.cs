/*
 * Shows a sensor's stored readings in a list bound directly to the device's DataList. Tapping a
 * row pops an alert with that reading's humidity, pressure and three acceleration values.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelvoRio.Models;
using TelvoRio.ModelViews;


namespace TelvoRio.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistoriquePage : ContentPage
	{
		public HistoriquePage (BleDevice device)
		{
			InitializeComponent ();

            lv_historique.ItemsSource = device.DataList;
        }


		void lv_historique_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
		{
			var data = e.SelectedItem as CharacteresticData;
            // Values are concatenated as stored, with no formatting, and labelled as percent and
            // pascals.
            DisplayAlert("Infos", "Humidity : " + data.Humidity + "%   Pressure : " + data.Pressure + " Pa  AccelerationX  = " + data.AccelerationX + 
                         "  AccelerationY= "+data.AccelerationY+"  AccelerationZ= "+data.AccelerationZ, "ok");
		}
            
	}
}
