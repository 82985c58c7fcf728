using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ApiBle;
using TelvoRio.Droid;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelvoRio.Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// Starts the app once, through MainActivity on a fresh personal folder, as Android does,
    /// and points it at the server stand-in through its own "AdresseIp" setting.
    /// </summary>
    public class AppFixture
    {
        public const string Imei1 = "356938035643809";
        public const string Imei2 = "356938035643817";
        public const string SimSerial = "89331503190400000001";

        public AppFixture()
        {
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("telvorio-").FullName);
            Environment.SetEnvironmentVariable("PHONE_IMEI1", Imei1);
            Environment.SetEnvironmentVariable("PHONE_IMEI2", Imei2);
            Environment.SetEnvironmentVariable("PHONE_SIM_SERIAL", SimSerial);
            new MainActivity().PerformCreate(null);
            FirstPage = Application.Current.MainPage;

            Address = "127.0.0.1:" + FreePort();
            new ApiBleServer(Address);
            Application.Current.Properties[App.AddresseIpKey] = Address;
            // The app's scan-time setting: one scan cycle of an hour outlasts the test run.
            Application.Current.Properties["TimeToScan"] = 3600;
        }

        bool scanning;

        /// <summary>
        /// Starts the scan once, as CheckUser does for a registered phone.
        /// </summary>
        public void StartScan()
        {
            if (!scanning)
                App.BleService.OnScan();
            scanning = true;
        }

        /// <summary>
        /// Waits for what the app does in the background, failing after ten seconds.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < 200, "timed out");
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// The server stand-in's address.
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// A loopback address where nothing listens.
        /// </summary>
        public string DeadAddress { get; } = "127.0.0.1:" + FreePort();

        /// <summary>
        /// The page shown when the app started.
        /// </summary>
        public Page FirstPage { get; }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
