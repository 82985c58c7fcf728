/*
 * Talks to a PHP web API over plain HTTP through one shared HttpClient. The constructor and
 * ChangeIp build every endpoint URL from the server address. The methods then POST devices,
 * measurements and the user device as JSON, or GET the hourly history for one device and day.
 * Upload methods return an empty string on success and a message on failure. History methods
 * return a list of hours, which is empty when the server reports nothing and null on any error.
 * User-device methods return the body with whitespace stripped, or null on error.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;


using TelvoRio.Models;

namespace TelvoRio.Services
{
    // Proxy de communication avec le WebService
    public class WebService
    {      

        // mémorisation du client http
        private HttpClient client;

        // adresse IP du webservice
        public string adresseIp;

        // mémorisation du device utilisateur
        public UserDevice userDevice;

        // adresse URL de Check User Device
        string urlCheckUserDevice;

        // adresse URL de Information user device
        string urlGetInfosUserDevice;

        // adresse URL de création d'un device ble
        string urlCreateBleDevice;

        // adresse URL de création d'une caractéristique ble
        string urlCreateCharacteresticData;

        // adresse URL de l'historique température
        string urlReadHistoryTemperature;

        // adresse URL de l'historique humidité
        string urlReadHistoryHumidity;

        // adresse URL de l'historique pression
        string urlReadHistoryPressure;

        // adresse URL de l'historique
        string urlReadHistory;

        /// <summary>
        /// userDevice is read from App.Device once here, so both user-device methods use whatever
        /// it referenced at construction.
        /// </summary>
        public WebService(string addresseIp)
        {

            // mémorisation du device utilisateur
            userDevice = App.Device;  

            // création du client http
            client = new HttpClient();

            // mémorisation adresse Ip
            this.adresseIp = addresseIp;
            
            // détermination des URL correspondantes
            // V1
             this.urlCheckUserDevice = ("http://" + adresseIp + "/api_ble/UserDevice/readDevice.php");
             this.urlGetInfosUserDevice = ("http://" + adresseIp + "/api_ble/UserDevice/readDateIp.php");
             this.urlCreateBleDevice = ("http://" + adresseIp + "/api_ble/BleDevice/create.php");
             this.urlCreateCharacteresticData = ("http://" + adresseIp + "/api_ble/CharacteresticData/create.php");
             this.urlReadHistoryTemperature = ("http://" + adresseIp + "/api_ble/CharacteresticData/read_history_temperature.php");
             this.urlReadHistoryHumidity = ("http://" + adresseIp + "/api_ble/CharacteresticData/read_history_humidity.php");
             this.urlReadHistoryPressure = ("http://" + adresseIp + "/api_ble/CharacteresticData/read_history_pressure.php");
             this.urlReadHistory = ("http://" + adresseIp + "/api_ble/CharacteresticData/read_history.php");

        }

        /// <summary>
        /// Must be used to switch servers: setting adresseIp directly leaves every URL pointing at
        /// the old address, since they are built only here and in the constructor.
        /// </summary>
        public void ChangeIp(string ip)
        {
            adresseIp = ip;
            // V1
            this.urlCheckUserDevice = ("http://" + adresseIp + "/api_ble/UserDevice/readDevice.php");
            this.urlGetInfosUserDevice = ("http://" + adresseIp + "/api_ble/UserDevice/readDateIp.php");
            this.urlCreateBleDevice = ("http://" + adresseIp + "/api_ble/BleDevice/create.php");
            this.urlCreateCharacteresticData = ("http://" + adresseIp + "/api_ble/CharacteresticData/create.php");
            this.urlReadHistoryTemperature = ("http://" + adresseIp + "/api_ble/CharacteresticData/read_history_temperature.php");
            this.urlReadHistoryHumidity = ("http://" + adresseIp + "/api_ble/CharacteresticData/read_history_humidity.php");
            this.urlReadHistoryPressure = ("http://" + adresseIp + "/api_ble/CharacteresticData/read_history_pressure.php");
            this.urlReadHistory = ("http://" + adresseIp + "/api_ble/CharacteresticData/read_history.php");

        }

        // Ajoute un BleDevice sur le serveur
        async public Task<String> AddBleDeviceAsync(BleDevice bleDevice)
        {
            // response starts as an empty message so that the catch block can read a status code
            // even when PostAsync never returned.
            HttpResponseMessage response = new HttpResponseMessage();
            string responseMessage = "";
            try
            {
                // Newtonsoft serializes all public properties, including those SQLite ignores, so
                // the measurement list and timing fields are sent too.
                var content = new StringContent(JsonConvert.SerializeObject(bleDevice), Encoding.UTF8, "application/json");
                response = await client.PostAsync(urlCreateBleDevice, content);

                // The caller treats an empty body as success, so the server must answer nothing on
                // a successful create; an empty body with an error status is a failure.
                responseMessage = await response.Content.ReadAsStringAsync();
                if (responseMessage == "" && !response.IsSuccessStatusCode)
                    responseMessage = " Erreur du serveur : status code = " + response.StatusCode.ToString();

               
            }
            catch (Exception ae)
            {
                // If PostAsync threw, response is still the placeholder created above, whose
                // status code defaults to OK. The message is non-empty either way, so the caller
                // sees a failure.
                responseMessage = " Une exception est levée  : status code = " + response.StatusCode.ToString();
              
            }
            return responseMessage;
        }

        // Ajoute d'un characteresticData sur le serveur
        async public Task<String> AddCharacteresticDataAsync(CharacteresticData characteresticData)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            string responseMessage = "";
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(characteresticData), Encoding.UTF8, "application/json");
                response = await client.PostAsync(urlCreateCharacteresticData, content);

                responseMessage = await response.Content.ReadAsStringAsync();
                // Same rule as for devices: any non-empty body, even with a success status, is
                // returned as is and counts as a failure for the caller.
                if (responseMessage == "" && !response.IsSuccessStatusCode)
                    responseMessage = " Erreur du serveur : status code = " + response.StatusCode.ToString();

            }
            catch (Exception aex)
            {
                responseMessage = " Une exception est levée  : status code = " + response.StatusCode.ToString();
               
            }
            return responseMessage;
        }

        // Historique Temperature
        public async Task<List<HistoriqueHeure>> GetHistoriqueTemperatureAsync(DateTime date, BleDevice device)
        {
            List<HistoriqueHeure> historiqueHeures = new List<HistoriqueHeure>();
            List<HistoriqueHeure> listeHeures1 = new List<HistoriqueHeure>();
            try
            {
                // The query sends the GUID in its default hyphenated form and the date as the year
                // followed by a two-digit month and day, so month 3 and day 5 end in 0305, and the
                // time of day is ignored.
                string responseServer = await client.GetStringAsync(urlReadHistoryTemperature +
                     "?guid=" + device.GUID + "&date=" + date.Year + date.Month.ToString("00") + date.Day.ToString("00"));


                // The exact body rien means no data and leaves the list empty, which callers can
                // tell apart from the null returned on errors.
                if (responseServer != "rien")
                {

                    listeHeures1 = JsonConvert.DeserializeObject<List<HistoriqueHeure>>(responseServer);

                    // The body must hold at least 24 entries, one per hour from 0. Fewer makes the
                    // index throw, the catch below turns that into null, and entries past 24 are
                    // ignored. A body of null deserializes to null and ends the same way.
                    for (int i = 0; i < 24; i++)
                    {
                        // An hour whose MaxTemp is exactly 100 is dropped, so the result can have
                        // fewer than 24 rows, and the hours left need not be consecutive.
                        if (listeHeures1[i].MaxTemp != 100)
                        {
                            // Labels run from 0h-1h for i = 0 to 23h-24h for i = 23, and are set
                            // on the deserialized objects before they are added.
                            listeHeures1[i].Heure = i + "h-" + (i + 1) + "h";
                            historiqueHeures.Add(listeHeures1[i]);
                        }
                    }
                }             
               
            }
            catch (Exception e)
            {
                
                // Any failure, whether network, a non-success HTTP status or bad JSON, yields null
                // and not a partial list.
                historiqueHeures = null;               
            }
            return historiqueHeures;
        }

        // Historique Humidity
        public async Task<List<HistoriqueHeure>> GetHistoriqueHumidityAsync(DateTime date, BleDevice device)
        {
            List<HistoriqueHeure> historiqueHeures = new List<HistoriqueHeure>();
            List<HistoriqueHeure> listeHeures1 = new List<HistoriqueHeure>();
            try
            {
                string responseServer = await client.GetStringAsync(urlReadHistoryHumidity +
                     "?guid=" + device.GUID + "&date=" + date.Year + date.Month.ToString("00") + date.Day.ToString("00"));

                if (responseServer != "rien")
                {

                    listeHeures1 = JsonConvert.DeserializeObject<List<HistoriqueHeure>>(responseServer);
                    for (int i = 0; i < 24; i++)
                    {
                        // Humidity hours are dropped when MaxHumidity is exactly -1, a different
                        // test from the temperature method.
                        if (listeHeures1[i].MaxHumidity != -1)
                        {
                            listeHeures1[i].Heure = i + "h-" + (i + 1) + "h";
                            historiqueHeures.Add(listeHeures1[i]);
                        }
                    }

                }                

            }
            catch (Exception e)
            {
                
                historiqueHeures = null;
            }
            return historiqueHeures;
        }

        // Historique Pressure
        public async Task<List<HistoriqueHeure>> GetHistoriquePressureAsync(DateTime date, BleDevice device)
        {
            List<HistoriqueHeure> historiqueHeures = new List<HistoriqueHeure>();
            List<HistoriqueHeure> listeHeures1 = new List<HistoriqueHeure>();
            try
            {
                string responseServer = await client.GetStringAsync(urlReadHistoryPressure +
                     "?guid=" + device.GUID + "&date=" + date.Year + date.Month.ToString("00") + date.Day.ToString("00"));

                if (responseServer != "rien")
                {

                    listeHeures1 = JsonConvert.DeserializeObject<List<HistoriqueHeure>>(responseServer);
                    for (int i = 0; i < 24; i++)
                    {
                        // Pressure uses the same -1 test, applied to MaxPressure.
                        if (listeHeures1[i].MaxPressure != -1)
                        {
                            listeHeures1[i].Heure = i + "h-" + (i + 1) + "h";
                            historiqueHeures.Add(listeHeures1[i]);
                        }
                    }

                    

                }
                    

            }
            catch (Exception e)
            {
                
                historiqueHeures = null;
            }
            return historiqueHeures;
        }

        // Reccupération de l'Historique des caractéritiques
        public async Task<List<HistoriqueHeure>> GetHistoriqueAsync(DateTime date, BleDevice device)
        {
            List<HistoriqueHeure> historiqueHeures = new List<HistoriqueHeure>();
            List<HistoriqueHeure> listeHeures1 = new List<HistoriqueHeure>();
            try
            {
                string responseServer = await client.GetStringAsync(urlReadHistory +
                     "?guid=" + device.GUID + "&date=" + date.Year + date.Month.ToString("00") + date.Day.ToString("00"));

                if (responseServer != "rien")
                {

                    listeHeures1 = JsonConvert.DeserializeObject<List<HistoriqueHeure>>(responseServer);
                    for (int i = 0; i < 24; i++)
                    {
                        // The combined history filters on MaxTemp alone, like the temperature
                        // method, so an hour is kept or dropped for all its readings together.
                        if (listeHeures1[i].MaxTemp !=100)
                        {
                            listeHeures1[i].Heure = i + "h-" + (i + 1) + "h";
                            historiqueHeures.Add(listeHeures1[i]);
                        }
                    }

                }


            }
            catch (Exception e)
            {

                historiqueHeures = null;
            }
            return historiqueHeures;
        }


        // Vérfie les users devices existants dans la base et ajoute le cas échéant
        async public Task<String> CheckUserDeviceAsync()
        {
            // Unlike the upload methods, failures here return null and not a message.
            HttpResponseMessage response = new HttpResponseMessage();
            string http_response = "";

            try
            {
                // Creation du contenu
                var content = new StringContent(JsonConvert.SerializeObject(userDevice), Encoding.UTF8, "application/json");

                // Envoie content des infos
                response = await client.PostAsync(urlCheckUserDevice, content);

                http_response = await response.Content.ReadAsStringAsync();
                // Removes carriage returns, line feeds and spaces anywhere in the body, so a b
                // followed by a line break becomes ab, while tabs stay.
                http_response = http_response.Replace("\r", string.Empty);
                http_response = http_response.Replace("\n", string.Empty);
                http_response = http_response.Replace(" ", string.Empty);

            }
            catch (Exception e)
            {
                // null marks a failed request, as distinct from an empty string, which means an
                // empty body.
                http_response = null;
            }

            return http_response;

        }
      

        // Obtention des Infos utilisateurs
        async public Task<String> GetInfosUserDeviceAsync()
        {
            // The method contains no await, so it runs to the end synchronously and returns an
            // already finished task. .Result wraps request errors in AggregateException, which the
            // catch still turns into null.
            try
            {
                // envoie de la requête au server
                string responseServer = client.GetStringAsync(urlGetInfosUserDevice + "?IMEI1=" + userDevice.IMEI1).Result;
                // The stripping matches CheckUserDeviceAsync, so both methods return bodies in the
                // same compact form.
                responseServer = responseServer.Replace("\r", string.Empty);
                responseServer = responseServer.Replace("\n", string.Empty);
                responseServer = responseServer.Replace(" ", string.Empty);
           
                return responseServer;

            }
            catch (Exception e)
            {
                return null;
            }


        }

    }
}
