using System.Collections.Generic;
using Plugin.BLE.Abstractions;
using TelvoRio.Models;
using TelvoRio.Services;
using Xunit;

namespace TelvoRio.Tests
{
    public class ScanTests
    {
        static readonly byte[] Flags = { 0x02, 0x01, 0x06 };

        [Fact]
        public void ElatAndRuuviRecordsGiveTheirReadings()
        {
            var service = new BleScanService(20, 1);

            var elat = new CharacteresticData();
            service.GetCharacteresticData(new List<AdvertisementRecord>
            {
                new AdvertisementRecord(Flags),
                new AdvertisementRecord(new byte[] { 0x6E, 0x2A, 0x34, 0x08 }),
                new AdvertisementRecord(new byte[] { 0x45, 0x4C }),
            }, elat);
            Assert.Equal(21.00, elat.Temperature);
            Assert.Equal(-1, elat.Humidity);
            Assert.Equal(-1, elat.Pressure);

            var ruuvi = new CharacteresticData();
            service.GetCharacteresticData(new List<AdvertisementRecord>
            {
                new AdvertisementRecord(Flags),
                new AdvertisementRecord(new byte[] { 0x99, 0x04, 0x03, 0x64, 0x81, 0x32, 0xC3, 0x50, 0x03, 0xE8, 0xFC, 0x18, 0x00, 0x00 }),
            }, ruuvi);
            Assert.Equal(-1.50, ruuvi.Temperature);
            Assert.Equal(50.0, ruuvi.Humidity);
            Assert.Equal(1000.00, ruuvi.Pressure);
        }
    }
}
