using System;
using System.Linq;
using System.Threading.Tasks;
using TelvoRio.Models;
using TelvoRio.Services;
using Xunit;

namespace TelvoRio.Tests
{
    [Collection("App")]
    public class WebServiceTests
    {
        /// <summary>
        /// A fixed day keeps hour labels and day boundaries apart from the time the tests run.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 3, 5);

        readonly AppFixture app;

        public WebServiceTests(AppFixture app)
        {
            this.app = app;
        }

        static async Task<BleDevice> PostReadings(params (int Hour, int Minute, double Temperature, double Humidity, double Pressure)[] readings)
        {
            // A new GUID keeps these readings apart from other tests' readings on the shared
            // server.
            var device = new BleDevice { GUID = Guid.NewGuid() };
            foreach (var r in readings)
            {
                string reply = await App.WebService.AddCharacteresticDataAsync(new CharacteresticData
                {
                    BleDeviceId = device.GUID,
                    DateEnrg = Day.AddHours(r.Hour).AddMinutes(r.Minute),
                    Temperature = r.Temperature,
                    Humidity = r.Humidity,
                    Pressure = r.Pressure
                });
                // An empty reply is the client's sign that the server stored the reading.
                Assert.Equal("", reply);
            }
            return device;
        }

        [Fact]
        public async Task ReadingsComeBackAsHourlySummaries()
        {
            // 9:10 and 9:40 both fall in 9h-10h: temperature min 20, max 23, average (20 + 23) / 2
            // = 21.5; humidity averages 45 and pressure 1005. 14:05 alone makes 14h-15h, with 25
            // as min, max and average.
            var device = await PostReadings((9, 10, 20, 40, 1000), (9, 40, 23, 50, 1010), (14, 5, 25, 60, 1020));

            foreach (var history in new[] { await App.WebService.GetHistoriqueTemperatureAsync(Day, device), await App.WebService.GetHistoriqueAsync(Day, device) })
            {
                Assert.Equal(new[] { "9h-10h", "14h-15h" }, history.Select(h => h.Heure));
                Assert.Equal((20, 23, 21.5), (history[0].MinTemp, history[0].MaxTemp, history[0].AvgTemp));
                Assert.Equal((40, 50, 45), (history[0].MinHumidity, history[0].MaxHumidity, history[0].AvgHumidity));
                Assert.Equal((1000, 1010, 1005), (history[0].MinPressure, history[0].MaxPressure, history[0].AvgPressure));
                Assert.Equal((25, 25, 25), (history[1].MinTemp, history[1].MaxTemp, history[1].AvgTemp));
            }
        }

        [Fact]
        public async Task ElatHoursAreLeftOutOfHumidityAndPressure()
        {
            // A -1 humidity and pressure mark an Elat reading, so its hour shows only in the
            // temperature history.
            var device = await PostReadings((8, 0, 19, -1, -1));

            Assert.Empty(await App.WebService.GetHistoriqueHumidityAsync(Day, device));
            Assert.Empty(await App.WebService.GetHistoriquePressureAsync(Day, device));
            Assert.Equal("8h-9h", Assert.Single(await App.WebService.GetHistoriqueTemperatureAsync(Day, device)).Heure);
        }

        [Fact]
        public async Task DayWithoutReadingsIsEmptyAndNoServerIsNull()
        {
            var device = await PostReadings((10, 0, 20, 40, 1000));

            Assert.Empty(await App.WebService.GetHistoriqueAsync(Day.AddDays(1), device));
            // An empty day gives an empty list, while an address with no server gives null, so
            // callers can tell the two apart.
            Assert.Null(await new WebService(app.DeadAddress).GetHistoriqueAsync(Day, device));
        }

        [Fact]
        public async Task SensorIsAcceptedAndPhoneIsRefused()
        {
            Assert.Equal("", await App.WebService.AddBleDeviceAsync(new BleDevice { GUID = Guid.NewGuid(), Name = "Capteur" }));
            Assert.Equal("-1", await App.WebService.CheckUserDeviceAsync());
            // A server answering an error status with an empty body has not stored the sensor.
            var gone = new WebService(app.Address + "/api_ble/gone");
            Assert.NotEqual("", await gone.AddBleDeviceAsync(new BleDevice { GUID = Guid.NewGuid() }));
            Assert.NotEqual("", await gone.AddCharacteresticDataAsync(new CharacteresticData { BleDeviceId = Guid.NewGuid() }));
        }
    }
}
