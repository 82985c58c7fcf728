/*
 * Plain holder for an alert record: its date as text, the device name and the three measured
 * values.
 */
using SQLite;

using Newtonsoft.Json;

namespace TelvoRio.Models
{
   public class Alert
    {
        public string DateAlert { get; set; }

        public string NameDevice { get; set; }

        public double Temperature{ get; set; }

        public double Humidity { get; set; }

        public double Pressure { get; set; }

        public Alert()
        {

        }


    }
}
