/*
 * Keeps a local SQLite store of BLE sensors (BleDevice) and their characteristic readings
 * (CharacteresticData) through one async connection that the constructor opens and every method
 * shares. A reading belongs to a sensor when its BleDeviceId equals that sensor's GUID. A Saved
 * flag splits rows, and the non-saved queries return only rows where it is false.
 * DeleteSavedCharacteresticData removes saved readings older than NbDaysToStoreOnLocalDb days, and
 * the alert methods build today's alert list per sensor from readings flagged as alerts. Some
 * methods block on the async calls with .Result or .Wait, while others await them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.Connectivity;
using Newtonsoft.Json.Linq;
using SQLite;
using TelvoRio.Models;
using Xamarin.Forms.PlatformConfiguration;

namespace TelvoRio.Services
{
    public class StoreSqLiteService
    {
        readonly SQLiteAsyncConnection database;
        /// <summary>
        /// Age limit in days for saved readings kept by DeleteSavedCharacteresticData. It is zero
        /// unless set, and at zero every saved reading dated before the current moment is deleted.
        /// </summary>
        public int NbDaysToStoreOnLocalDb { get; set; }
        public StoreSqLiteService(string dbPath)
        {
            database = new SQLiteAsyncConnection(dbPath);
            // Creates each table only if it is absent, so existing sensors and readings are kept;
            // both exist before the first query.
            database.CreateTableAsync<BleDevice>().Wait();
            database.CreateTableAsync<CharacteresticData>().Wait();
        }   

        #region ble device table saving
        public async Task<List<BleDevice>> GetBleDevicesAsync()
        {
            return await database.Table<BleDevice>().ToListAsync();
        }
        public async Task<List<BleDevice>> GetBleDevicesNonSavedAsync()
        {
            return await database.Table<BleDevice>().Where(i => i.Saved == false).ToListAsync();
        }
        public BleDevice getBleDeviceByGuid(Guid guid)
        {
            try
            {
                // FirstAsync faults when no row matches, so .Result throws and the catch returns
                // null; null therefore means no sensor has this GUID. The call blocks the calling
                // thread until the query completes.
                return database.Table<BleDevice>().Where(i => i.GUID == guid).FirstAsync().Result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public BleDevice getBleDeviceByName(String name)
        {
            try
            {
                // Works the same way as the GUID lookup: null when no sensor has this name. When
                // several sensors share the name, the first row the query returns is used.
                return database.Table<BleDevice>().Where(i => i.Name == name).FirstAsync().Result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public int SaveBleDevice(BleDevice bleDevice)
        {
            // Blocks until the insert finishes and returns the number of rows inserted.
            return database.InsertAsync(bleDevice).Result;
        }
        public async Task<int> UpdateBleDevicesAsync(List<BleDevice> bleDevicesList)
        {
            // UpdateAllAsync updates each row by its primary key and returns the total number of
            // rows changed.
            return await database.UpdateAllAsync(bleDevicesList);
        }
        /// <summary>
        /// update BleDevice object;
        /// </summary>
        /// <param name="bleDevice">BleDevice object</param>
        public int UpdateBleDevice(BleDevice bleDevice)
        {
            return database.UpdateAsync(bleDevice).Result;
        }

        /// <summary>
        /// delete BleDevice object;
        /// </summary>
        /// <param name="bleDevice">BleDevice object</param>
        public int deleteBleDevice(BleDevice bleDevice)
        {
            return database.DeleteAsync(bleDevice).Result;
        }

        /// <summary>
        /// Delete all saved BleDevice object;
        /// </summary>
        public async void deleteBleDevices()
        {
            List<BleDevice> list = await GetBleDevicesAsync();
            for (int i = 0; i < list.Count; i++) {
                 await database.DeleteAsync(list[i]); 
            }
        }

        #endregion ble device 

        #region CharacteresticData Saving Methods
        /// <summary>
        /// save CharacteresticData object;
        /// </summary>
        /// <param name="data">CharacteresticData object</param>
        /// <returns>number of saved objects</returns>
        public int SaveCharacteresticData(CharacteresticData data)
        {
            return database.InsertAsync(data).Result;
        }
        /// <summary>
        /// get list of CharacteresticData object with specific guid;
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <returns>List<CharacteresticData></returns>
        public async Task<List<CharacteresticData>> getCharacteresticDataByGuidAsync(Guid guid)
        {
            return await  database.Table<CharacteresticData>().Where(i => i.BleDeviceId == guid).ToListAsync();
        }

        /// <summary>
        /// get list of CharacteresticData object with saved as:false;
        /// </summary>
        /// <returns>List<CharacteresticData></returns>
        public async Task<List<CharacteresticData>> getCharacteresticDataNonSavedAsync(int nbLimit)
        {
            // Take caps the batch, so with nbLimit 50 at most 50 unsaved readings come back. The
            // query sets no order, so which ones are returned is left to SQLite.
            return await database.Table<CharacteresticData>().Where(i => i.Saved == false).Take(nbLimit).ToListAsync();
        }

        public async Task<List<CharacteresticData>> getCharacteresticDataNonSavedAsync()
        {
            return await database.Table<CharacteresticData>().Where(i => i.Saved == false).ToListAsync();
        }
        /// <summary>
        /// get all CharacteresticData objects;
        /// </summary>
        /// <returns>List<CharacteresticData></returns>
        public async Task<List<CharacteresticData>> getCharacteresticDataAsync()
        {
            return await database.Table<CharacteresticData>().ToListAsync();
        }

        /// <summary>
        /// update CharacteresticData object;
        /// </summary>
        /// <param name="characteresticData">CharacteresticData object</param>
        public async Task<int> UpdateCharacteresticDataAsync(CharacteresticData characteresticData)
        {
            return await database.UpdateAsync(characteresticData);
        }

        /// <summary>
        /// update list of CharacteresticData object;
        /// </summary>
        /// <param name="characteresticDataList">List<CharacteresticData></param>
        public async Task<int> UpdateCharacteresticDataListAsync(List<CharacteresticData> characteresticDataList)
        {
            return await database.UpdateAllAsync(characteresticDataList);
        }

        /// <summary>
        /// delete CharacteresticData object;
        /// </summary>
        /// <param name="characteresticData">CharacteresticData object</param>
        public async Task<String> DeleteCharacteresticDataAsync(CharacteresticData characteresticData)
        {
            // Converts the deleted-row count to text, for example "1" when the row was removed and
            // "0" when no row matched its key.
            return (await database.DeleteAsync(characteresticData)).ToString();
        }

        public async Task DeleteAllCharacteresticDataAsync()
        {
            List<CharacteresticData> list = await getCharacteresticDataAsync();
            for (int i = 0; i < list.Count; i++)
            {
                await DeleteCharacteresticDataAsync(list[i]);
            }
        }
        public async Task DeleteSavedCharacteresticData()
        {
            // Cutoff example: with NbDaysToStoreOnLocalDb at 7 and the time now noon, readings
            // recorded before noon seven days ago qualify.
            var date = DateTime.Now - TimeSpan.FromDays(NbDaysToStoreOnLocalDb);
            // Both conditions must hold, so unsaved readings are never pruned here, whatever their
            // age.
            var result = await database.Table<CharacteresticData>().Where(i => (i.DateEnrg < date & i.Saved == true)).ToListAsync();
            for (int i = 0; i < result.Count; i++)
            {
                await DeleteCharacteresticDataAsync(result[i]);
            }
        }

        #endregion

        #region Alert list methods
        public async Task<List<CharacteresticData>> getAlertsByGuidAsync(Guid guid)
        {
            var result = await database.Table<CharacteresticData>().Where(i => i.BleDeviceId == guid && i.FlagAlert == true).ToListAsync();
            // Walking from the end lets Remove drop items without shifting the indexes still to be
            // visited. Only alerts whose DateEnrg falls on today's local date remain, so an alert
            // recorded at 23:50 yesterday is dropped.
            for (int i = result.Count - 1; i >= 0; i--)
            {
                if(result[i].DateEnrg.Date != DateTime.Now.Date)
                {
                    result.Remove(result[i]);
                }
            }
            return result;
        }
        public async Task<List<Alert>> GetListAlerts(List<BleDevice> bleDevicesList)
        {
            var list = new List<Alert>();
            // For each sensor, loads today's alerts and copies each one into an Alert tagged with
            // the sensor's name. DateAlert holds only the time of day because every entry is from
            // today. An empty sensor list yields an empty result.
            for (int i = 0; i < bleDevicesList.Count; i++)
            {
                var data = await getAlertsByGuidAsync(bleDevicesList[i].GUID);
                for (int j = 0; j < data.Count; j++)
                {
                    list.Add(new Alert { NameDevice = bleDevicesList[i].Name, DateAlert = data[j].DateEnrg.ToShortTimeString() , Temperature = data[j].Temperature, Humidity = data[j].Humidity, Pressure = data[j].Pressure});
                }
            }
            return list;
        }

        #endregion
    }
}
