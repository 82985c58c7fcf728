// Stand-ins for Plugin.Connectivity, Plugin.LocalNotifications and Plugin.SimpleAudioPlayer,
// which are not served here. Only the members TelvoRio calls; what they show or play is
// printed and kept for a caller to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        bool offline;

        /// <summary>
        /// True while a network interface is up (loopback counts); a caller may set it false to
        /// take the phone offline.
        /// </summary>
        public bool IsConnected
        {
            get { return !offline && NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus != OperationalStatus.Down); }
            set { offline = !value; }
        }
    }
}

namespace Plugin.LocalNotifications
{
    public static class CrossLocalNotifications
    {
        public static LocalNotificationsImplementation Current { get; } = new LocalNotificationsImplementation();
    }

    public class LocalNotificationsImplementation
    {
        public static int NotificationIconId { get; set; }

        /// <summary>
        /// The notifications shown so far, oldest first.
        /// </summary>
        public List<string> Shown { get; } = new List<string>();

        public void Show(string title, string body, int id)
        {
            string text = "[notification " + id + "] " + title + ": " + body;
            lock (Shown)
                Shown.Add(text);
            Console.WriteLine(text);
        }
    }
}

namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        public static SimpleAudioPlayer Current { get; } = new SimpleAudioPlayer();
    }

    public interface ISimpleAudioPlayer
    {
        bool Load(string fileName);
        void Play();
    }

    /// <summary>
    /// Loads a sound from the app's Assets folder and counts what it plays; there is no speaker.
    /// </summary>
    public class SimpleAudioPlayer : ISimpleAudioPlayer
    {
        string loaded;

        /// <summary>
        /// The sounds played so far, by file name.
        /// </summary>
        public List<string> Played { get; } = new List<string>();

        public bool Load(string fileName)
        {
            loaded = File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets", fileName)) ? fileName : null;
            return loaded != null;
        }

        public void Play()
        {
            if (loaded == null)
                return;
            lock (Played)
                Played.Add(loaded);
        }
    }
}

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// The controls here are stand-ins with nothing to unlock, so the key is only taken.
        /// </summary>
        public static void RegisterLicense(string key)
        {
        }
    }
}
