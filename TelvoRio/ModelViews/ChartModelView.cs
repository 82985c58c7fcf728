/*
 * Three small holders of bindable collections: chart history rows built from a list, a settings
 * list of intervals from 1 to 19, and a device list handed in by the caller.
 */
using System.Collections.ObjectModel; 
using System.Collections.Generic;
using TelvoRio.Models;

namespace TelvoRio.ModelViews
{
    public class ChartModelView
    {
        // Constructeur à partir d'un tableau de range
        public ChartModelView (List<HistoriqueHeure> listHistoriqueHeure)
        {
            // The new collection copies the list's items, so later adds or removes on the list do
            // not reach the chart, and a null list throws.
            this.LineDataHistory = new ObservableCollection<HistoriqueHeure>(listHistoriqueHeure);
        }

        // Collection pour graphique d'historique
        public ObservableCollection<HistoriqueHeure> LineDataHistory { get; set; }
    }

    internal class LocalDbSettingsModalView
    {
        public ObservableCollection<Value> IntervalCollection { get; set; }

        public LocalDbSettingsModalView()
        {
            IntervalCollection = new ObservableCollection<Value>();
            for (int i = 1; i < 20; i++)
            {
                IntervalCollection.Add(new Value(i));
            }
        }

    }
    

    public class DevicesModalView
    {

        public ObservableCollection<BleDevice> BleDevicesList { get; set; }

        public DevicesModalView(ObservableCollection<BleDevice> bleDevicesList)
        {
            // Keeps the caller's collection object itself, so items the caller adds later show
            // here too.
            this.BleDevicesList = bleDevicesList;
        }
    }
}
