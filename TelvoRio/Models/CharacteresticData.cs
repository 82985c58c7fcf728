/*
 * Holds one measurement taken from a sensor and stored as a SQLite row: its time, three
 * acceleration axes, temperature, humidity and pressure, with BleDeviceId linking it to a
 * BleDevice's GUID. Saved and FlagAlert track upload and alert state. As in BleDevice, setters
 * notify only on a real change, and SetValueFromObject copies the readings from another instance.
 */
using System;


using SQLite;
using System.ComponentModel;

namespace TelvoRio.Models
{
    public class CharacteresticData : INotifyPropertyChanged
    {
        // Identifiant unique de la carctéristiques
        int id;

        /// <summary>
        /// AutoIncrement lets SQLite assign the key on insert, and until then Id holds 0.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id
        {
            get { return id;  }
            set
            {
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
            }
        }
        // Date
        DateTime dateEnrg;
        public DateTime DateEnrg
        {
            get { return dateEnrg; }
            set
            {
                // DateTime.Equals compares ticks only, so a time with the same ticks but a
                // different Kind raises nothing.
                if (DateTime.Equals(dateEnrg, value))
                    return;

                dateEnrg = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DateEnrg)));
            }
        }

        // Accelérations en X
        int accelerationX;
        public int AccelerationX
        {
            get { return accelerationX; }
            set
            {
                if (accelerationX == value)
                    return;

                accelerationX = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccelerationX)));
            }
        }

        // Accélération en Y
        int accelerationY;
        public int AccelerationY
        {
            get { return accelerationY; }
            set
            {
                if (accelerationY == value)
                    return;

                accelerationY = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccelerationY)));
            }
        }

        // Acceleration en Z
        int accelerationZ;
        public int AccelerationZ
        {
            get { return accelerationZ; }
            set
            {
                if (accelerationZ == value)
                    return;

                accelerationZ = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccelerationZ)));
            }
        }

        // Flag indiquant si la données à été envoyée au server
        bool saved;
        /// <summary>
        /// SynchronisationService sets this true and writes the row back only when the server
        /// answers the upload with an empty body, and rows whose upload failed keep false.
        /// </summary>
        public bool Saved
        {
            get { return saved; }
            set
            {
                if (saved == value)
                    return;

                saved = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Saved)));
            }
        }

        // flag permettrat d'indique si l'alerte à déjà été envoyée
        bool flagAlert;
        public bool FlagAlert
        {
            get { return flagAlert; }
            set
            {
                if (flagAlert == value)
                    return;

                flagAlert = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(FlagAlert)));
            }
        }

        // Clé étrangère du device (GUID)
        Guid bleDeviceId;

        /// <summary>
        /// Indexed adds a SQLite index on this column, which speeds up queries that select one
        /// device's measurements.
        /// </summary>
        [Indexed]
        public Guid BleDeviceId
        {
            get { return bleDeviceId; }
            set
            {
                if (bleDeviceId == value)
                    return;

                bleDeviceId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(BleDeviceId)));
            }
        }

        // Température
        double temperature;// en °C

        public double Temperature
        {
            get { return temperature; }
            set
            {
                if (temperature == value)
                    return;

                temperature = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Temperature)));
            }
        }

        // Humidité
        double humidity;

        public double Humidity
        {
            get { return humidity; }
            set
            {
                if (humidity == value)
                    return;

                humidity = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Humidity)));
            }
        }

        // Pression
        double pressure;
        public double Pressure
        {
            get { return pressure; }
            set
            {
                if (pressure == value)
                    return;

                pressure = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Pressure)));
            }
        }

        // Event de reception de data mis à jour
        public event PropertyChangedEventHandler PropertyChanged;

        

        // Initialisation
        public CharacteresticData()
        {
            
            // Both flags already default to false, so these setters stop at the equality check and
            // raise nothing.
            this.Saved = false;
            this.FlagAlert = false;
        }

        // Affectation des valeurs à partir d'un autre object
        public void SetValueFromObject(CharacteresticData data)
        {            
            // Only temperature, humidity, pressure and date are copied. Id, BleDeviceId, the
            // accelerations and both flags keep this object's values, so an existing row can take
            // a new reading without changing identity. A null argument throws
            // NullReferenceException, and each assignment raises PropertyChanged only for fields
            // that differ.
            this.Temperature = data.Temperature;
            this.Humidity = data.Humidity;
            this.Pressure = data.Pressure;
            this.DateEnrg = data.DateEnrg;
        }

        // Indique à l'interface qu'il y a eu un changement dans une variable bindée
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate first guards against a handler being removed between the null
            // check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
