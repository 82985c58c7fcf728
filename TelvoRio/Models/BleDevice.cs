/*
 * Describes one sensor seen over BLE and stored in SQLite with its GUID as key: signal strength,
 * name, upload and save-timing state, alert limits for temperature, humidity and pressure, and
 * which of those limits notify. Every setter returns early when the new value equals the current
 * one, so PropertyChanged fires only on a real change and bound views are not refreshed
 * needlessly. Properties marked Ignore, which are the timing fields and the measurement holders,
 * stay in memory and are not written to the table.
 */
using System;
using System.Collections.ObjectModel;

using Plugin.BLE.Abstractions.Contracts;

using SQLite;
using System.ComponentModel;

namespace TelvoRio.Models
{
    public class BleDevice : INotifyPropertyChanged
    {
        // Identifiant unique BLE
        Guid guid;
        /// <summary>
        /// As the primary key, two objects with the same GUID map to the same row, so a second
        /// insert of the same device hits a key conflict instead of adding a row.
        /// </summary>
        [PrimaryKey]
        public Guid GUID
        {
            get { return guid;  }
            set
            {
                if (guid == value)
                    return;

                guid = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(GUID)));
            }
        }

        // Valeur de RSSI
        int rssi;
        public int Rssi
        {
            get { return rssi;  }
            set
            {
                if (rssi == value)
                    return;

                rssi = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Rssi)));
            }
        }

        // Nom du BLEDevices

        string name;
        public string Name
        {
            get { return name; }
            set
            {

                // Ordinal comparison treats null and null as equal, so clearing an already null
                // name raises nothing, while names that differ only in case do raise.
                if (string.Equals(name, value, StringComparison.Ordinal))
                    return;
                name = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        // SI les données du capteurs ont déjà été enregistrés au cas 'un arret brutal de l'application
        bool saved;
        /// <summary>
        /// SynchronisationService sets this true when the server answers a device upload with an
        /// empty body.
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

        // Dernier temps de sauvegarde des données
        DateTime lastTimeDataSaved;
        /// <summary>
        /// Ignore keeps this out of the SQLite table, so an object read back from the table holds
        /// whatever the constructor set, which is the current time.
        /// </summary>
        [Ignore]
        public DateTime LastTimeDataSaved
        {
            get { return lastTimeDataSaved; }
            set
            {
                // DateTime.Equals compares ticks only, so two times with the same ticks but a
                // different Kind count as equal and raise nothing.
                if (DateTime.Equals(lastTimeDataSaved,value))
                    return;
                lastTimeDataSaved = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LastTimeDataSaved)));
            }
        }

        // Dernier temps d'alerte
        DateTime lastAlert;
        [Ignore]
        public DateTime LastAlert
        {
            get { return lastAlert; }
            set
            {
                if (DateTime.Equals(lastAlert, value))
                    return;
                lastAlert = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LastAlert)));
            }
        }

        // Interval de sauvegarde des données en minutes
        double intervalMinToSaveData;
        public double IntervalMinToSaveData
        {
            get { return intervalMinToSaveData; }
            set
            {
                // Double equality is exact, so 1.0 and 1.0000001 count as different and raise the
                // event, and a NaN never equals itself, so it raises on every set.
                if (intervalMinToSaveData == value)
                    return;
                intervalMinToSaveData = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IntervalMinToSaveData)));
            }
        }

        // Liste des donneés mesurées
        ObservableCollection<CharacteresticData> dataList;
        [Ignore]
        public ObservableCollection<CharacteresticData> DataList
        {
            get { return dataList; }
            set
            {
                // Object.Equals on a collection compares references. Assigning a different
                // collection with the same items still raises, while adding to the current
                // collection raises nothing here.
                if (Object.Equals(dataList, value))
                    return;
                dataList = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataList)));
            }
        }

        // STocke dernière carcatéristique correspondant à la dernière mesure sauvée
        CharacteresticData lastCharacteresticData;
        [Ignore]
        public CharacteresticData LastCharacteresticData
        {
            get { return lastCharacteresticData; }
            set
            {
                // CharacteresticData does not override Equals, so this compares references, and a
                // new object with identical values still counts as a change.
                if (Object.Equals(lastCharacteresticData, value))
                    return;
                lastCharacteresticData = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LastCharacteresticData)));
            }
        }

        // Température minimale théorique
        double mintemp;
        public double Mintemp
        {
            get { return mintemp; }
            set
            {
                if (mintemp == value)
                    return;
                mintemp = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Mintemp)));
            }
        }

        // Température maximale théorique
        double maxTemp;
        public double MaxTemp
        {
            get { return maxTemp; }
            set
            {
                if (maxTemp == value)
                    return;
                maxTemp = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MaxTemp)));

            }
        }

        // Hygrométrie minimale théorique
        double minHumidity;
        public double MinHumidity
        {
            get { return minHumidity; }
            set
            {
                if (minHumidity == value)
                    return;
                minHumidity = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MinHumidity)));
            }
        }

        // Hygrométrie maximalethéorique
        double maxHumidity;
        public double MaxHumidity
        {
            get { return maxHumidity; }
            set
            {
                if (maxHumidity == value)
                    return;
                maxHumidity = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MaxHumidity)));
            }
        }

        // Pression atmosphèrique minimale théorique
        double minPressure;
        public double MinPressure
        {
            get { return minPressure; }
            set
            {
                if (minPressure == value)
                    return;
                minPressure = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MinPressure)));
            }
        }

        // Pression atmosphèrique maximale théorique
        double maxPressure;
        public double MaxPressure
        {
            get { return maxPressure; }
            set
            {
                if (maxPressure == value)
                    return;
                maxPressure = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MaxPressure)));
            }
        }

        // indique si une notification est activee pour la température theorique
        bool notifTemperature;
        public bool NotifTemperature
        {
            get { return notifTemperature; }
            set
            {
                if (notifTemperature == value)
                    return;
                notifTemperature = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NotifTemperature)));
            }
        }

        // indique si une notification est activee pour l'hygrometrie
        bool notifHumidity;
        public bool NotifHumidity
        {
            get { return notifHumidity; }
            set
            {
                if (notifHumidity == value)
                    return;
                notifHumidity = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NotifHumidity)));
            }
        }

        // indique si une notification est activee pour la pression
        bool notifyPressure;
        public bool NotifyPressure
        {
            get { return notifyPressure; }
            set
            {
                if (notifyPressure == value)
                    return;
                notifyPressure = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NotifyPressure)));
            }
        }

        /// <summary>
        /// Subscribers are told the changed property by name through nameof, so renaming a property
        /// keeps its event name in step.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        // Initialisation
        public BleDevice()
        {
           
            // No handler can be attached yet, so these setter calls raise no events and only set
            // the fields. Saved, NotifTemperature and MinHumidity get their type defaults, and
            // LastAlert's MinValue equals the DateTime default, so those setters stop at the
            // equality check.
            this.LastTimeDataSaved = DateTime.Now;
            LastAlert = DateTime.MinValue;
            // The save interval starts at one minute, held as a double so fractions such as 0.5
            // are possible.
            this.IntervalMinToSaveData = 1.0;
            this.Saved = false;
            this.NotifTemperature = false;

            // valeurs  de température théorique de base en °C
            Mintemp = -40;
            MaxTemp = 85;

            // valeurs de pression théorique de base en hPa
            MinPressure = 300;
            MaxPressure = 1100;

            // valuer de l'hygrométrie théorique de base en %
            MinHumidity = 0;
            MaxHumidity = 100;

            // Gives a non-null starting measurement, so reading LastCharacteresticData right after
            // construction needs no null check.
            LastCharacteresticData = new CharacteresticData();
            
        }

        // Indique à l'interface qu'il y a eu un changement dans une variable bindée
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means that a handler removed on another thread
            // between the check and the call cannot lead to a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }


    }
}
