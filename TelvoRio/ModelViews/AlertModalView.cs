/*
 * Provides two fixed lists of numbers, each wrapped in a Value object for binding: repetition
 * counts and interval lengths, both filled once in the constructor.
 */
using System.Collections.ObjectModel;

namespace TelvoRio.ModelViews
{
    public class Value
    {
        public int val { get; set; }
        public Value(int i)
        {
            this.val = i;
        }
    }
    
    public class AlertModalView
    {

        public ObservableCollection<Value> RepetitionAlertCollection { get; set; }
        
        public ObservableCollection<Value> IntervalAlertsCollection { get; set; }

        public AlertModalView()
        {
            RepetitionAlertCollection = new ObservableCollection<Value>();
            // The bound is exclusive, so this list holds 1 to 9, while the interval loop below is
            // inclusive and holds 1 to 30.
            for (int i=1;i<10;i++ )
            {
                RepetitionAlertCollection.Add(new Value(i));
            }

            IntervalAlertsCollection = new ObservableCollection<Value>();
            for (int i = 1; i<=30; i++)
            {
                IntervalAlertsCollection.Add(new Value(i));
            }


        }
    }
}
