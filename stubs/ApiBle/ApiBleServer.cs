// Stand-in for the app's PHP server (/api_ble/...), which cannot be had here: an HTTP server
// on the loopback address given as its argument (host:port), keeping sensors and readings in
// memory. UserDevice/readDevice.php and readDateIp.php are the subscription licence: they
// always answer "-1".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ApiBle
{
    public class ApiBleServer
    {
        const string Refused = "Unable to create product";

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<Guid, string> devices = new Dictionary<Guid, string>();
        readonly List<Reading> readings = new List<Reading>();

        public static void Main(string[] args)
        {
            new ApiBleServer(args[0]);
            Console.WriteLine("api_ble listening on http://" + args[0] + "/api_ble/");
            Thread.Sleep(Timeout.Infinite);
        }

        public ApiBleServer(string address)
        {
            listener.Prefixes.Add("http://" + address + "/api_ble/");
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string body = new StreamReader(request.InputStream).ReadToEnd();
            string reply;
            switch (request.Url.AbsolutePath)
            {
                case "/api_ble/UserDevice/readDevice.php":
                case "/api_ble/UserDevice/readDateIp.php":
                    reply = "-1";
                    break;
                case "/api_ble/BleDevice/create.php":
                    reply = CreateDevice(body);
                    break;
                case "/api_ble/CharacteresticData/create.php":
                    reply = CreateReading(body);
                    break;
                case "/api_ble/CharacteresticData/read_history.php":
                case "/api_ble/CharacteresticData/read_history_temperature.php":
                case "/api_ble/CharacteresticData/read_history_humidity.php":
                case "/api_ble/CharacteresticData/read_history_pressure.php":
                    reply = History(request.QueryString["guid"], request.QueryString["date"]);
                    break;
                default:
                    context.Response.StatusCode = 404;
                    reply = "";
                    break;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Stores the sensor, or replaces the one with the same GUID.
        /// </summary>
        string CreateDevice(string body)
        {
            try
            {
                var guid = JsonDocument.Parse(body).RootElement.GetProperty("GUID").GetGuid();
                lock (devices)
                    devices[guid] = body;
                return "";
            }
            catch (Exception)
            {
                return Refused;
            }
        }

        string CreateReading(string body)
        {
            try
            {
                var json = JsonDocument.Parse(body).RootElement;
                var reading = new Reading
                {
                    Device = json.GetProperty("BleDeviceId").GetGuid(),
                    Date = json.GetProperty("DateEnrg").GetDateTime(),
                    Temperature = json.GetProperty("Temperature").GetDouble(),
                    Humidity = json.GetProperty("Humidity").GetDouble(),
                    Pressure = json.GetProperty("Pressure").GetDouble()
                };
                lock (readings)
                    readings.Add(reading);
                return "";
            }
            catch (Exception)
            {
                return Refused;
            }
        }

        /// <summary>
        /// "rien" when the sensor has no reading that day, else one summary per hour (0 to 23);
        /// an hour without readings has MaxTemp 100, MaxHumidity -1 and MaxPressure -1.
        /// </summary>
        string History(string guid, string date)
        {
            if (!Guid.TryParse(guid, out Guid device) || !DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day))
                return "rien";
            List<Reading> ofDay;
            lock (readings)
                ofDay = readings.Where(r => r.Device == device && r.Date.Date == day).ToList();
            if (ofDay.Count == 0)
                return "rien";
            var hours = Enumerable.Range(0, 24).Select(hour =>
            {
                var inHour = ofDay.Where(r => r.Date.Hour == hour).ToList();
                if (inHour.Count == 0)
                    return new HourSummary { Heure = hour.ToString(), MaxTemp = 100, MaxHumidity = -1, MaxPressure = -1 };
                return new HourSummary
                {
                    Heure = hour.ToString(),
                    MinTemp = inHour.Min(r => r.Temperature),
                    MaxTemp = inHour.Max(r => r.Temperature),
                    AvgTemp = inHour.Average(r => r.Temperature),
                    MinHumidity = inHour.Min(r => r.Humidity),
                    MaxHumidity = inHour.Max(r => r.Humidity),
                    AvgHumidity = inHour.Average(r => r.Humidity),
                    MinPressure = inHour.Min(r => r.Pressure),
                    MaxPressure = inHour.Max(r => r.Pressure),
                    AvgPressure = inHour.Average(r => r.Pressure)
                };
            });
            return JsonSerializer.Serialize(hours);
        }

        class Reading
        {
            public Guid Device;
            public DateTime Date;
            public double Temperature;
            public double Humidity;
            public double Pressure;
        }

        class HourSummary
        {
            public string Heure { get; set; }
            public double MinTemp { get; set; }
            public double MaxTemp { get; set; }
            public double AvgTemp { get; set; }
            public double MinHumidity { get; set; }
            public double MaxHumidity { get; set; }
            public double AvgHumidity { get; set; }
            public double MinPressure { get; set; }
            public double MaxPressure { get; set; }
            public double AvgPressure { get; set; }
        }
    }
}
