/*
 * Mutable record for one device, holding identifiers, latest temperature, humidity and pressure
 * readings with min and max bounds, alert and notification flags, acceleration, and save
 * bookkeeping, with change notifications on its properties.
 */
using System;
using PropertyChanged;

namespace TelvoRio.Models
{
    /// <summary>
    /// The PropertyChanged weaver adds INotifyPropertyChanged and raises PropertyChanged from each
    /// auto-property setter, so bound views update without handwritten notification code.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class TelvoRioDevice
    {
        public int Id { get; set; }
        public string BleDeviceId { get; set; }
        public string Name { get; set; }
        public DateTime LastTimeDataSaved { get; set; }

        public int Rssi { get; set; }
        public double Mintemp { get; set; }
        public double MaxTemp { get; set; }
        public double Temperature { get; set; }
        public double Humidity { get; set; }
        public double Pressure { get; set; }

        public double MinHumidity { get; set; }
        /// <summary>
        /// Unlike MinHumidity, this is declared as int, so it holds whole numbers only.
        /// </summary>
        public int MaxHumidity { get; set; }
        public double MinPressure { get; set; }
        public double MaxPressure { get; set; }
        public int IntervalMinToSaveData { get; set; }
        public bool FlagAlert { get; set; }
        public DateTime LastAlert { get; set; }

        public bool NotifTemperature { get; set; }
        public bool NotifHumidity { get; set; }
        public bool NotifyPressure { get; set; }
        public double AccelerationX { get; set; }
        public double AccelerationY { get; set; }
        public double AccelerationZ { get; set; }
        public string LastCharacteresticData { get; set; }

        public DateTime DateEnrg { get; set; }
        public string GUID { get; set; }
        public bool Saved { get; set; }
        public string DataList { get; set; }

    }
}
