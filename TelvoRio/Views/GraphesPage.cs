/*
 * Displays one device's hourly history for one date as three line charts: temperature, humidity
 * and pressure. The constructor stores the device and date and sets the axis label formats. Each
 * time the page appears, it fetches the history from the web service and either shows an alert or
 * binds the charts to the data.
 */
using System;
using TelvoRio.ModelViews;
using TelvoRio.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using Syncfusion.SfChart.XForms;

namespace TelvoRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraphesPage : ContentPage
    {
        private ObservableCollection<HistoriqueHeure> lineDataHistory;
        public ObservableCollection<HistoriqueHeure> LineDataHistory
        {
            get { return lineDataHistory; }
            set
            {
                // Assigning the same instance again, or null over null, raises no change
                // notification.
                if (Equals(lineDataHistory, value)) return;
                lineDataHistory = value; OnPropertyChanged("LineDataHistory");
            }
        }
        private BleDevice device;
        private DateTime date;

        public GraphesPage(BleDevice device, DateTime date)
        {
            InitializeComponent();
            this.device = device;
            this.date = date;
            secondaryAxisLabelStyleTemp.LabelFormat = "##.## °C";
            // The quoted percent sign is printed as a literal rather than scaling the value by
            // 100.
            secondaryAxisLabelStyleHumidity.LabelFormat = "#'%'";
            secondaryAxisLabelStylePressure.LabelFormat = "##.## hpa";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var historiqueHeures = await App.WebService.GetHistoriqueAsync(date, device);
            // A null result is treated as a server connection failure, kept apart from an empty
            // list, which means no data exists for the date.
            if (historiqueHeures == null)
            {
                await DisplayAlert("Alert", "Problème de connexion avec le serveur ", "OK");
            }
            else
            {
                if (historiqueHeures.Count == 0)
                {
                    await DisplayAlert("Alert", "Il n'ya aucune donnée pour cette date ", "OK");
                }
                else
                {
                    // One model is shared, so all three charts read series built from the same
                    // history list.
                    var model = new ChartModelView(historiqueHeures);
                    LineChartTemperature.BindingContext = model;
                    LineChartHumidity.BindingContext = model;
                    LineChartPressure.BindingContext = model;
                    
                }
            }
        }
    }
}
