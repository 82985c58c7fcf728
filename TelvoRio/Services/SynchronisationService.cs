/*
 * Uploads locally stored data to the web server when a network connection is present: first every
 * device not yet saved, then unsaved measurements until a time budget in minutes runs out. An
 * empty answer from the server marks an item as saved. Returns 1 when connected, and 0 otherwise
 * without touching anything.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;

using TelvoRio.Models;

using Plugin.Connectivity;


namespace TelvoRio.Services
{
    public class SynchronisationService
    {
        const int nbLimit = 500;

        public async Task<int> SynchroniseDataToWebServerAsync(double time)
        {
            DateTime timeStart = DateTime.Now;
            if (CrossConnectivity.Current.IsConnected)
            {
                List<BleDevice> bleDevicesList = await App.Database.GetBleDevicesNonSavedAsync();
                for (int i = 0; i < bleDevicesList.Count; i++)
                {
                    
                    if ((await App.WebService.AddBleDeviceAsync(bleDevicesList[i])) == "" )
                    {
                        bleDevicesList[i].Saved = true;
                    }
                    // The update blocks until it is written. It also runs for devices whose upload
                    // failed.
                    App.Database.UpdateBleDevice(bleDevicesList[i]);
                }

                List<CharacteresticData> characteresticDatalist = await App.Database.getCharacteresticDataNonSavedAsync();
                for(int i =0;i< characteresticDatalist.Count;i++)
                {
                    // The budget counts from the start of the method, device uploads included.
                    // With time 2, no further measurement is sent once two minutes have passed,
                    // and the rest stay unsaved.
                    if (DateTime.Now - timeStart > TimeSpan.FromMinutes(time))
                    {
                        break;
                    }
                    if ((await App.WebService.AddCharacteresticDataAsync(characteresticDatalist[i]) == "" ))
                    {
                        characteresticDatalist[i].Saved = true;
                        // Only accepted rows are written back, so a failed upload leaves the row
                        // as it was.
                        await App.Database.UpdateCharacteresticDataAsync(characteresticDatalist[i]);
                    }
                }
                return 1;
            }
            return 0;
        }        
    }
}
