/*
 * Tests the sensor pipeline on the shared app: advertisements handed to the Bluetooth adapter
 * reach the running scan, which names, stores, uploads and checks sensors for alerts. Ruuvi and
 * Elat build advertisement records, Advertise delivers them and returns the sensor the scan lists,
 * and Stored reads that sensor's local readings. Each test uses a new GUID, so readings left by
 * other tests in the collection don't count. Background work is awaited with AppFixture.Until.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.Connectivity;
using Plugin.LocalNotifications;
using Plugin.SimpleAudioPlayer;
using TelvoRio.Models;
using TelvoRio.Services;
using Xunit;

namespace TelvoRio.Tests
{
    [Collection("App")]
    public class SensorTests
    {
        /// <summary>
        /// Shared first record of both advertisement builders.
        /// </summary>
        static readonly byte[] Flags = { 0x02, 0x01, 0x06 };

        readonly AppFixture app;

        public SensorTests(AppFixture app)
        {
            this.app = app;
            app.StartScan();
        }

        /// <summary>
        /// A Ruuvi advertisement: 50 % humidity, 1000 hPa, the given whole degrees.
        /// </summary>
        public static byte[][] Ruuvi(int degrees)
        {
            return new[] { Flags, new byte[] { 0x99, 0x04, 0x03, 0x64, (byte)degrees, 0x00, 0xC3, 0x50, 0, 0, 0, 0, 0, 0 } };
        }

        /// <summary>
        /// An ELAT advertisement: temperature in hundredths, low byte first; nothing else.
        /// </summary>
        static byte[][] Elat(int degrees)
        {
            // Elat(21): 21 × 100 = 2100, written 0x34 then 0x08; Elat(4): 400, written 0x90 then
            // 0x01.
            return new[] { Flags, new byte[] { 0x6E, 0x2A, (byte)(degrees * 100), (byte)(degrees * 100 >> 8) }, new byte[] { 0x45, 0x4C } };
        }

        /// <summary>
        /// Hands an advertisement to the radio and returns the sensor as the scan lists it.
        /// </summary>
        public static BleDevice Advertise(Guid id, string name, byte[][] records)
        {
            CrossBluetoothLE.Current.Adapter.Advertise(id, name, -60, records);
            // Single throws unless the scan has listed exactly one device with this GUID by the
            // time the adapter call returns. Callers get the object the app holds, so settings
            // they change on it reach the scan directly.
            return App.BleService.BleDevicesList.Single(d => d.GUID == id);
        }

        static List<CharacteresticData> Stored(Guid id)
        {
            // .Result blocks until the database query completes.
            return App.Database.getCharacteresticDataByGuidAsync(id).Result;
        }

        [Fact]
        public void ElatAndRuuviRecordsGiveTheirReadings()
        {
            var service = new BleScanService(20, 1);

            var elat = new CharacteresticData();
            service.GetCharacteresticData(Elat(21).Select(r => new AdvertisementRecord(r)).ToList(), elat);
            // -1 stands for the humidity and pressure that an Elat record does not carry.
            Assert.Equal((21.00, -1.0, -1.0), (elat.Temperature, elat.Humidity, elat.Pressure));

            var ruuvi = new CharacteresticData();
            service.GetCharacteresticData(new List<AdvertisementRecord>
            {
                new AdvertisementRecord(Flags),
                new AdvertisementRecord(new byte[] { 0x99, 0x04, 0x03, 0x64, 0x81, 0x32, 0xC3, 0x50, 0x03, 0xE8, 0xFC, 0x18, 0x00, 0x00 }),
            }, ruuvi);
            Assert.Equal((-1.50, 50.0, 1000.00), (ruuvi.Temperature, ruuvi.Humidity, ruuvi.Pressure));
            Assert.Equal((1000, -1000, 0), (ruuvi.AccelerationX, ruuvi.AccelerationY, ruuvi.AccelerationZ));
            Assert.Equal(-0.50, service.GetValueTemperatureRuuvi(new AdvertisementRecord(new byte[] { 0x99, 0x04, 0x03, 0x64, 0x80, 0x32 })));
        }

        [Fact]
        public async Task NewSensorsAreNamedStoredAndUploaded()
        {
            var first = Advertise(Guid.NewGuid(), null, Ruuvi(21));
            var second = Advertise(Guid.NewGuid(), null, Elat(4));

            // Sensors that advertise without a name are expected to be numbered in the order they
            // appear.
            Assert.Equal(("Capteur1", "Capteur2"), (first.Name, second.Name));
            // Both the reading and the sensor must be marked Saved, that is, uploaded, before the
            // server is asked for them.
            await AppFixture.Until(() => Stored(first.GUID).Any(d => d.Saved) && App.Database.getBleDeviceByGuid(first.GUID).Saved);
            Assert.Equal(21, Stored(first.GUID).Single().Temperature);
            var uploaded = await App.WebService.GetHistoriqueAsync(DateTime.Now, first);
            Assert.Equal(21, Assert.Single(uploaded).MaxTemp);
        }

        [Fact]
        public async Task KnownSensorIsStoredOnlyOnceItsIntervalHasPassed()
        {
            var sensor = Advertise(Guid.NewGuid(), "Cave", Ruuvi(12));
            await AppFixture.Until(() => Stored(sensor.GUID).Count == 1);
            // 1/60 of a minute, so one second between stored readings.
            sensor.IntervalMinToSaveData = 1 / 60d;

            Advertise(sensor.GUID, "Cave", Ruuvi(13));
            await Task.Delay(1100);
            // Even after the second has passed, 13 is not stored on its own; a reading is stored
            // only when an advertisement arrives.
            Assert.Single(Stored(sensor.GUID));

            Advertise(sensor.GUID, "Cave", Ruuvi(14));
            await AppFixture.Until(() => Stored(sensor.GUID).Count == 2);
            // A maximum of 14 shows that the 13-degree reading never got stored.
            Assert.Equal(14, Stored(sensor.GUID).Max(d => d.Temperature));
        }

        [Fact]
        public async Task OutOfRangeReadingRaisesOneAlertPerInterval()
        {
            // The notification and sound lists are kept by reference and compared by count, so
            // only entries added during this test matter.
            var shown = CrossLocalNotifications.Current.Shown;
            var played = CrossSimpleAudioPlayer.Current.Played;
            var sensor = Advertise(Guid.NewGuid(), "Serre", Ruuvi(21));
            sensor.NotifTemperature = sensor.NotifHumidity = sensor.NotifyPressure = true;
            sensor.MaxTemp = 30;
            int shownBefore = shown.Count, playedBefore = played.Count;

            // 35 exceeds MaxTemp 30, so the sensor is named in a notification, the sound plays
            // AlertRepetition times, and the reading is stored with FlagAlert.
            Advertise(sensor.GUID, "Serre", Ruuvi(35));
            Assert.Contains("Serre", shown.Last());
            Assert.Equal(playedBefore + App.NotificationsService.AlertRepetition, played.Count);
            await AppFixture.Until(() => Stored(sensor.GUID).Any(d => d.FlagAlert && d.Temperature == 35));

            Advertise(sensor.GUID, "Serre", Ruuvi(36));
            // A second out-of-range reading right after the first adds no notification within the
            // alert interval.
            Assert.Equal(shownBefore + 1, shown.Count);

            var elat = Advertise(Guid.NewGuid(), "Frigo", Elat(4));
            elat.NotifHumidity = elat.NotifyPressure = true;
            Advertise(elat.GUID, "Frigo", Elat(5));
            // Elat reports -1 for humidity and pressure, and that raises no alert even with those
            // notifications on.
            Assert.Equal(shownBefore + 1, shown.Count);
        }

        [Fact]
        public async Task SynchronisationUploadsWhatIsUnsavedWhenOnline()
        {
            var sensor = new BleDevice { GUID = Guid.NewGuid(), Name = "Grenier" };
            App.Database.SaveBleDevice(sensor);
            App.Database.SaveCharacteresticData(new CharacteresticData { BleDeviceId = sensor.GUID, DateEnrg = DateTime.Now, Temperature = 17 });

            CrossConnectivity.Current.IsConnected = false;
            try
            {
                // Offline, nothing is uploaded and 0 is returned, so the sensor stays unsaved both
                // locally and on the server.
                Assert.Equal(0, await App.SynchroService.SynchroniseDataToWebServerAsync(20));
            }
            finally
            {
                CrossConnectivity.Current.IsConnected = true;
            }
            Assert.False(App.Database.getBleDeviceByGuid(sensor.GUID).Saved);
            Assert.Empty(await App.WebService.GetHistoriqueAsync(DateTime.Now, sensor));

            // Online, the one unsaved reading goes up, and both the sensor and the reading are
            // marked Saved.
            Assert.Equal(1, await App.SynchroService.SynchroniseDataToWebServerAsync(20));
            Assert.True(App.Database.getBleDeviceByGuid(sensor.GUID).Saved);
            Assert.True(Stored(sensor.GUID).Single().Saved);
            Assert.Equal(17, Assert.Single(await App.WebService.GetHistoriqueAsync(DateTime.Now, sensor)).MaxTemp);
        }

        [Fact]
        public async Task RetentionRemovesOnlyOldUploadedReadings()
        {
            var id = Guid.NewGuid();
            // One day beyond the retention period, e.g. 8 days ago when NbDaysToStoreOnLocalDb is
            // 7.
            var old = DateTime.Now.AddDays(-App.Database.NbDaysToStoreOnLocalDb - 1);
            App.Database.SaveCharacteresticData(new CharacteresticData { BleDeviceId = id, DateEnrg = old, Saved = true, Temperature = 1 });
            App.Database.SaveCharacteresticData(new CharacteresticData { BleDeviceId = id, DateEnrg = old, Temperature = 2 });
            App.Database.SaveCharacteresticData(new CharacteresticData { BleDeviceId = id, DateEnrg = DateTime.Now.AddHours(-1), Saved = true, Temperature = 3 });

            await App.Database.DeleteSavedCharacteresticData();

            // Only the old uploaded reading (1) is deleted; the old unsaved one (2) and the recent
            // uploaded one (3) stay.
            Assert.Equal(new[] { 2.0, 3.0 }, Stored(id).Select(d => d.Temperature).OrderBy(t => t));
        }
    }
}
