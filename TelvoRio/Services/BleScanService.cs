/*
 * Scans for Bluetooth LE sensors, decodes temperature, humidity, pressure and acceleration from
 * their advertisement records, and stores the readings locally and through the web service. OnScan
 * wires the handlers and starts the first scan. A timer then ends each scan window of TimeToScan
 * seconds, runs a data synchronisation, pauses for the rest of IntervalForScan minutes and
 * restarts scanning. _deviceList and BleDevicesList hold the devices seen since the last
 * RefreshScan. A device's first advertisement creates or loads its BleDevice and uploads it; later
 * ones update its last reading and upload only when its save interval has passed or an alert was
 * shown.
 */
using Plugin.BLE.Abstractions.EventArgs;
using Xamarin.Forms;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE;
using TelvoRio.Models;
using System.Threading.Tasks;
using System.Timers;
using Newtonsoft.Json;
using Plugin.BLE.Abstractions;

namespace TelvoRio.Services
{
    public class BleScanService
    {
        /// <summary>
        /// Fires after TimeToScan seconds of scanning; HandleTimer stops it during the pause and
        /// starts it again afterwards.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Raw plugin devices seen since the last RefreshScan; membership decides whether an
        /// advertisement takes the new-device path or the update path.
        /// </summary>
        private List<IDevice> _deviceList;
        /// <summary>
        /// BleDevice objects for this session, one per device from _deviceList whose first
        /// advertisement decoded without an exception; the update path finds a device here by GUID.
        /// </summary>
        public ObservableCollection<BleDevice> BleDevicesList { get; set; }
        public int TimeToScan { get; set; }
        public double IntervalForScan { get; set; }
        public IAdapter adapter { get; set; }
        public IBluetoothLE ble { get; set; }


        /// <summary>
        /// timeToScan is in seconds and becomes milliseconds for the timer and ScanTimeout;
        /// interval is in minutes. For example, 30 and 5.0 give 30-second scans, each followed by a
        /// synchronisation plus pause lasting 5 minutes, or longer if the synchronisation alone
        /// takes longer.
        /// </summary>
        public BleScanService(int timeToScan, double interval)
        {
            BleDevicesList = new ObservableCollection<BleDevice>();
            _deviceList = new List<IDevice>();
            ble = Plugin.BLE.CrossBluetoothLE.Current;
            adapter = Plugin.BLE.CrossBluetoothLE.Current.Adapter;
            TimeToScan = timeToScan;
            IntervalForScan = interval;
            _timer = new Timer(TimeToScan * 1000);
        }

        /// <summary>
        /// The timer starts and both handlers are subscribed before the first scan is requested, so
        /// advertisements from that first scan reach the handler.
        /// </summary>
        public async void OnScan()
        {
            _timer.Elapsed += async (sender, e) => await HandleTimer();
            _timer.Start();
            adapter.ScanTimeout = TimeToScan * 1000;
            adapter.ScanMode = ScanMode.LowLatency;       
            // Follows the radio: scanning stops when Bluetooth is switched off and restarts on any
            // other state.
            ble.StateChanged += (s, c) =>
            {
                if (ble.State == BluetoothState.Off)
                {
                    if(adapter.IsScanning)
                        adapter.StopScanningForDevicesAsync();
                }
                else
                {
                    if(!adapter.IsScanning)
                        adapter.StartScanningForDevicesAsync();
                }  
            };
            adapter.DeviceAdvertised += async (s, a) =>
            {         
                // Only advertisements with at least two records are handled, because the decoder
                // reads records[1]; two records are decoded as Ruuvi and three as ELAT.
                if (a.Device.AdvertisementRecords.Count > 1)
                {
                    // Lookup by the plugin device object; the first sighting since the last
                    // refresh takes this branch.
                    if (!_deviceList.Contains(a.Device))
                    {
                        // The device is recorded before decoding, so if decoding throws, the
                        // handler returns. Later advertisements from that device then take the
                        // update branch, find no entry in BleDevicesList and store nothing.
                        _deviceList.Add(a.Device);
                        CharacteresticData characteresticData = new CharacteresticData();
                        characteresticData.DateEnrg = DateTime.Now;

                        try
                        {
                            GetCharacteresticData(a.Device.AdvertisementRecords, characteresticData);

                        }
                        catch (Exception)
                        {

                        return;
                        }
                        

                        characteresticData.BleDeviceId = a.Device.Id;
                        // An unknown GUID gets a new BleDevice saved locally. A known one is
                        // reloaded with LastTimeDataSaved set to now, so the update path waits a
                        // full interval before saving again, and with LastAlert cleared, so its
                        // first out-of-range reading notifies at once.
                        BleDevice storedDevice = App.Database.getBleDeviceByGuid(a.Device.Id);
                        BleDevice newBleDevice;

                        if (storedDevice == null)
                        {
                            /* NOUVEAU CAPTEUR*/
                            newBleDevice = new BleDevice();
                            newBleDevice.Name = a.Device.Name;
                            newBleDevice.GUID = a.Device.Id;
                            newBleDevice.Rssi = a.Device.Rssi;
                            /*SI PAS DE NAME ON CHOISIT UN NOM PAR DEFAUT*/
                            if (a.Device.Name == null)
                            {
                                newBleDevice.Name = NameBleDevice();
                            }
                            /* ENREGISTRE BDD LOCALE*/
                            App.Database.SaveBleDevice(newBleDevice);
                        }
                        else
                        {
                            newBleDevice = storedDevice;
                            newBleDevice.LastTimeDataSaved=DateTime.Now;
                            newBleDevice.LastAlert = DateTime.MinValue;
                        }
                        newBleDevice.LastCharacteresticData = characteresticData;


                        BleDevicesList.Add(newBleDevice);


                        /*ALERTE*/
                        /* AJOUT FLAG CHA*/
                        if (App.NotificationsService.CheckAlerts(newBleDevice))
                        {
                            // FlagAlert is set only when CheckAlerts actually showed a
                            // notification; during the throttling interval it returns false even
                            // when a limit is crossed.
                            newBleDevice.LastCharacteresticData.FlagAlert = true;
                        }
                        /* AJOUT DEV*/
                        if (await App.WebService.AddBleDeviceAsync(newBleDevice) == "")
                        {
                            /* MAJ BDD locale*/
                            newBleDevice.Saved = true;
                            // An empty string from AddBleDeviceAsync counts as success: the device
                            // is marked Saved and rewritten locally; otherwise it stays in the
                            // local database unmarked.
                            App.Database.UpdateBleDevice(newBleDevice);

                        }
                        /*AJOUT CHA*/
                        if (await App.WebService.AddCharacteresticDataAsync(characteresticData) == "")
                        {
                            // The first reading is stored locally whatever the upload returned,
                            // with Saved recording whether the result was an empty string.
                            characteresticData.Saved = true;
                        }
                        /* ENREGISTRE LSQLITE*/
                        App.Database.SaveCharacteresticData(characteresticData);



                    }
                    /*SI LE CAPTEUT EST DEJA PRESENT SUR L'ADAPTEUR*/
                    else
                    {
                        bool continu = true;
                        int i = 0;
                        // Linear search by GUID; if no entry matches, the loop ends without
                        // storing anything.
                        while (continu & i < BleDevicesList.Count)
                        {
                            if (a.Device.Id == BleDevicesList[i].GUID)
                            {
                                BleDevice dev = BleDevicesList[i];
                                continu = false;
                                CharacteresticData newCarac = new CharacteresticData();
                                newCarac.DateEnrg = DateTime.Now;
                                try
                                {
                                    GetCharacteresticData(a.Device.AdvertisementRecords, newCarac);
                                }
                                catch (Exception)
                                {
                                    // A decoding failure drops only this advertisement; dev keeps
                                    // its previous reading.
                                    return;
                                }
                                newCarac.BleDeviceId = a.Device.Id;
                                dev.LastCharacteresticData = newCarac;

                                /* ALERTE */
                                bool IsAlert = App.NotificationsService.CheckAlerts(dev);
                                if (IsAlert)
                                {
                                    /* CORRECT LAST CARA*/
                                    dev.LastCharacteresticData.FlagAlert = true;
                                }

                                /* IS IT TIME ?*/

                                TimeSpan diff = newCarac.DateEnrg - dev.LastTimeDataSaved;
                                // Readings are uploaded and saved at most once per
                                // IntervalMinToSaveData minutes. For example, with 10 and a last
                                // save 12 minutes ago, the reading is saved and the timestamp
                                // moves to now. Within the interval only a shown alert forces a
                                // save, and the timestamp does not move.
                                if (diff > TimeSpan.FromMinutes(dev.IntervalMinToSaveData))
                                {
                                    /* YES -> ADAPT -> WEB SERVER -> HAS CHANGE ?*/
                                    dev.LastTimeDataSaved = newCarac.DateEnrg;
                                    var res = await App.WebService.AddCharacteresticDataAsync(newCarac);
                                    // The result "Unable to create product" skips the local save
                                    // entirely; any other non-empty result stores the reading
                                    // locally without Saved.
                                    if (res != "Unable to create product")
                                    {
                                        if (res == "")
                                        {
                                            newCarac.Saved = true;
                                        }
                                        /* ENREGISTRE BDD LOCALE*/
                                        App.Database.SaveCharacteresticData(newCarac);
                                    }
                                }
                                /* IS ALERT */
                                else if (IsAlert)
                                {
                                    var res = await App.WebService.AddCharacteresticDataAsync(newCarac);
                                    if (res != "Unable to create product")
                                    {
                                        if (res == "")
                                        {
                                            newCarac.Saved = true;
                                        }
                                        /* ENREGISTRE BDD LOCALE*/
                                        App.Database.SaveCharacteresticData(newCarac);
                                    }
                                }

                            }
                            else
                            {
                                i++;
                            }
                        }
                    }
                }
            };
            // The first scan starts only while Bluetooth is on; otherwise the state handler starts
            // scanning when the radio comes on.
            if (!adapter.IsScanning & ble.State == BluetoothState.On)
            {

                    await adapter.StartScanningForDevicesAsync();
                
            }
        }

        /// <summary>
        /// Runs on each timer tick: stops the scan and the timer, synchronises, then fills the rest
        /// of IntervalForScan minutes before restarting both. For example, 5 minutes with a
        /// 2-minute synchronisation waits 3 minutes; a 6-minute synchronisation gives no wait.
        /// </summary>
        private async Task HandleTimer()
        {
            /*STOP SCAN*/
            await adapter.StopScanningForDevicesAsync();
            /* PAUSE TIME START */
            _timer.Stop();

            /*SYNCHRO WEB SERVICE N MINUTES*/
            var timeStart = DateTime.Now;
            await App.SynchroService.SynchroniseDataToWebServerAsync(IntervalForScan);
            var timePassed = DateTime.Now - timeStart;

            /*WAIT IF PB TIME*/
            if (TimeSpan.FromMinutes(IntervalForScan - timePassed.TotalMinutes) > TimeSpan.Zero)
            {
                await Task.Delay(TimeSpan.FromMinutes(IntervalForScan - timePassed.TotalMinutes));
            }
            /*RESTART TIME*/
            _timer.Start();
            /* RESTART SCAN */
            await adapter.StartScanningForDevicesAsync();
        }

        /// <summary>
        /// Chooses the decoder by record count and always reads the second record. Three records
        /// are decoded as ELAT, with humidity and pressure set to -1, which CheckAlerts skips; two
        /// are decoded as Ruuvi. Other counts leave data unchanged. Index errors on short data
        /// propagate to the caller, which drops the advertisement.
        /// </summary>
        public void GetCharacteresticData(IList<AdvertisementRecord> records, CharacteresticData data)
        {
            /*ELAT*/
            if (records.Count == 3)
            {
                data.Temperature = GetValueOfServiceTemperatureELAT(records[1]);
                data.Humidity = -1;
                data.Pressure = -1;
            }
            /*RUUVI*/
            else if (records.Count == 2)
            {
                data.Temperature = GetValueTemperatureRuuvi(records[1]);
                data.Humidity = GetValueHumidityRuuvi(records[1]);
                data.Pressure = GetValuePressureRuuvi(records[1]);
                data.AccelerationX = GetValueAccelerationXRuuvi(records[1]);
                data.AccelerationY = GetValueAccelerationYRuuvi(records[1]);
                data.AccelerationZ = GetValueAccelerationZRuuvi(records[1]);
            }

        }



        public double GetValueOfServiceTemperatureELAT(AdvertisementRecord record)
        {
            // BitConverter uses the platform byte order, so on a little-endian device Data[2] is
            // the low byte: 0x34,0x08 -> 0x0834 = 2100 -> 21.00.
            int v = BitConverter.ToInt16(new byte[] { record.Data[2], record.Data[3] }, 0);
            return v / 100d;
        }

        public double GetValueTemperatureRuuvi(AdvertisementRecord record)
        {
            int degrees = record.Data[4];
            if (degrees >= 128)
            {
                degrees -= 128;
                degrees *= -1;
            }
            int hundredths = record.Data[5];
            // The second byte is hundredths added away from zero, e.g. 0x81,0x32 -> -1.50,
            // 0x80,0x32 -> -0.50 and 0x01,0x32 -> 1.50.
            return record.Data[4] >= 128 ? degrees - hundredths / 100d : degrees + hundredths / 100d;
        }

        public double GetValueHumidityRuuvi(AdvertisementRecord record)
        {
            // Data[3] counts half units: 0x50 (80) -> 40.0.
            return record.Data[3] / 2d;
        }

        public double GetValuePressureRuuvi(AdvertisementRecord record)
        {
            // Unsigned 16-bit big-endian value plus 50000, divided by 100: 0xC3,0x50 -> 50000 ->
            // 100000 / 100 = 1000.0.
            return ((record.Data[6] * 256 + record.Data[7]) + 50000) / 100d;
        }

        public int GetValueAccelerationXRuuvi(AdvertisementRecord record)
        {
            // Raw signed 16-bit big-endian value (most significant byte first), without scaling:
            // 0x03,0xE8 -> 1000.
            return (short)(record.Data[8] << 8 | record.Data[9]);
        }

        public int GetValueAccelerationYRuuvi(AdvertisementRecord record)
        {
            // Same layout as X; the cast to short makes raw values from 0x8000 up negative, e.g.
            // 0xFC,0x18 -> -1000.
            return (short)(record.Data[10] << 8 | record.Data[11]);
        }

        public int GetValueAccelerationZRuuvi(AdvertisementRecord record)
        {
            return (short)(record.Data[12] << 8 | record.Data[13]);
        }


        /// <summary>
        /// Forgets the session's devices only while a scan is running; when not scanning it does
        /// nothing. After a clear, every sensor's next advertisement takes the new-device path, so
        /// it is reloaded from the database and uploaded again.
        /// </summary>
        public void RefreshScan()
        {
            if (adapter.IsScanning)
            {
                _deviceList.Clear();
                BleDevicesList.Clear();
            }
        }

        /// <summary>
        /// Returns "Capteur" followed by the lowest number whose name is not in the database, one
        /// lookup per candidate: with Capteur1 and Capteur2 taken it returns Capteur3.
        /// </summary>
        public string NameBleDevice()
        {
            int num = 1;
            bool searching = true;
            string name = "";
            while (searching)
            {
                name = "Capteur" + num;
                if (App.Database.getBleDeviceByName(name) != null)
                {
                    num++;
                }
                else
                {
                    searching = false;
                }
            }
            return name;
        }
    }
}
