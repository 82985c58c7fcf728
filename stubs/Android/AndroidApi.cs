// Stand-in for the Android API (Mono.Android), which needs the Android workload and a phone.
// Only the members TelvoRio's Android head uses. The phone's identifiers come from the
// environment variables PHONE_IMEI1, PHONE_IMEI2 and PHONE_SIM_SERIAL; started activities are
// printed and kept in Context.StartedActivities.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// What Android does when it starts the activity.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string TelephonyService = "phone";

        /// <summary>
        /// The intents started so far, oldest first.
        /// </summary>
        public static List<Intent> StartedActivities { get; } = new List<Intent>();

        public object GetSystemService(string name)
        {
            return name == TelephonyService ? new Android.Telephony.TelephonyManager() : null;
        }

        public void StartActivity(Intent intent)
        {
            lock (StartedActivities)
                StartedActivities.Add(intent);
            Console.WriteLine("[activity] " + intent.Action);
        }
    }

    public class Intent
    {
        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Telephony
{
    public class TelephonyManager
    {
        /// <summary>
        /// The IMEI of the given SIM slot (0 or 1), null where the phone has none.
        /// </summary>
        public string GetDeviceId(int slotIndex)
        {
            return Environment.GetEnvironmentVariable("PHONE_IMEI" + (slotIndex + 1));
        }

        public string SimSerialNumber => Environment.GetEnvironmentVariable("PHONE_SIM_SERIAL");
    }
}
