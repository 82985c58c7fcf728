/*
 * Supplies picker data for choosing a time: the units hour, minute and second as text, and numeric
 * values whose range depends on the unit passed to the constructor. Each value is wrapped in a
 * TimeScan.
 */
using System.Collections.ObjectModel;

using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

using Xamarin.Forms;

using TelvoRio.Models;


namespace TelvoRio.ModelViews
{
    #region TimeScanModalView

    public class TimeScan
    {
        int val;
        public int Val
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }

        }

    }
    public class TimeModalView
    {
        ObservableCollection<TimeScan> timeCollection;
        public ObservableCollection<TimeScan> TimeCollection
        {
            get
            {
                return timeCollection;
            }
            set
            {
                timeCollection = value;
            }
        }

        ObservableCollection<string> unitCollection;
        public ObservableCollection<string> UnitCollection
        {
            get
            {
                // Built on first read and then kept, so every later read returns the same
                // collection, in the order Heure, Minute, Seconde.
                if (unitCollection == null)
                {
                    unitCollection = new ObservableCollection<string>();
                    unitCollection.Add(TimeUnitEnum.Heure.ToString());
                    unitCollection.Add(TimeUnitEnum.Minute.ToString());
                    unitCollection.Add(TimeUnitEnum.Seconde.ToString());
                }
                return unitCollection;
            }
        }

        public TimeModalView(TimeUnitEnum unitTime)
        {
            timeCollection = new ObservableCollection<TimeScan>();
            // heure        
            if (unitTime==TimeUnitEnum.Heure)
            {
                // Hours offer 1 to 6. Any other unit, whether minute, second or another value,
                // falls to the else branch and gets 0 to 59, which is 60 values.
                for (int i = 1; i <= 6; i++)
                {
                    timeCollection.Add(new TimeScan() { Val=i});
                }
            }
            // minute  ou seconde
            else
            {
                for (int i = 0; i <= 59; i++)
                {
                    timeCollection.Add(new TimeScan() { Val = i });
                }
            }
            
           
        }
    }
    #endregion
}
