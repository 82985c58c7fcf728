/*
 * Sends the user to the system Wi-Fi settings screen; no network is joined here.
 */
using Xamarin.Forms;
using TelvoRio.Interfaces;
using Android.Content;
namespace TelvoRio.Droid
{
    class ConnectToWifi:IAccessToWifi
    {
        public void setupWifi()
         {
             
            Forms.Context.StartActivity(new Intent("android.settings.WIFI_SETTINGS"));


         }
    }
}
