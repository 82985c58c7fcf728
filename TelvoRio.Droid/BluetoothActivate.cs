/*
 * Opens the system Bluetooth settings screen rather than switching Bluetooth on directly.
 */
using Xamarin.Forms;
using TelvoRio.Interfaces;
using Android.Content;

namespace TelvoRio.Droid
{
    class BluetoothActivate : IBluetoothEnable
    {
          /// <summary>
          /// Explicit implementation, so it is reachable only through an IBluetoothEnable
          /// reference.
          /// </summary>
          void IBluetoothEnable.EnableBluetooth()
         {

             Forms.Context.StartActivity(new Intent("android.settings.BLUETOOTH_SETTINGS"));


         }
    }
}
