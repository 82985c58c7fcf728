/*
 * Android implementation of IDevice, registered for Xamarin.Forms DependencyService, reading modem
 * IDs and the SIM serial through the TelephonyManager of the global Forms context.
 */
using TelvoRio.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using TelvoRio.Droid.Models;

[assembly: Dependency(typeof(AndroidDevice))]

namespace TelvoRio.Droid.Models
{
    public class AndroidDevice : IDevice
    { 
        public string GetIMEI1()
        {

            // Slot index 0 selects the first SIM slot's device ID.
            return ((Android.Telephony.TelephonyManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.TelephonyService)).GetDeviceId(0);

        }
        public string GetIMEI2()
        {
            // Slot index 1 selects the second slot.
            return ((Android.Telephony.TelephonyManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.TelephonyService)).GetDeviceId(1);

        }

        public string GetSystemId()
        {
            // Constant value, not read from the device.
            return "tr";
        }

        public string GetSN()
        {

            return ((Android.Telephony.TelephonyManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.TelephonyService)).SimSerialNumber;

        }

    }
}
