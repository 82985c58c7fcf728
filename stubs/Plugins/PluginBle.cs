// Stand-in for Plugin.BLE (the phone's Bluetooth LE radio), which is not served here.
// Only the members TelvoRio calls. There is no radio: a caller hands advertisements in
// through Adapter.Advertise, and they reach DeviceAdvertised only while a scan runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        public static BluetoothLE Current { get; } = new BluetoothLE();
    }

    public class BluetoothLE : IBluetoothLE
    {
        BluetoothState state = BluetoothState.On;

        /// <summary>
        /// On by default; switching it raises StateChanged, as the radio does when the user
        /// turns Bluetooth on or off.
        /// </summary>
        public BluetoothState State
        {
            get { return state; }
            set
            {
                if (state == value)
                    return;
                state = value;
                StateChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler StateChanged;

        public Adapter Adapter { get; } = new Adapter();

        IAdapter IBluetoothLE.Adapter => Adapter;
    }

    public class Adapter : IAdapter
    {
        readonly Dictionary<Guid, Device> devices = new Dictionary<Guid, Device>();
        TaskCompletionSource<bool> scan;

        public int ScanTimeout { get; set; } = 10000;
        public ScanMode ScanMode { get; set; }
        public bool IsScanning => scan != null;

        public event EventHandler<DeviceEventArgs> DeviceAdvertised;

        /// <summary>
        /// Scans until StopScanningForDevicesAsync or until ScanTimeout milliseconds have passed;
        /// the task ends with the scan.
        /// </summary>
        public Task StartScanningForDevicesAsync()
        {
            lock (devices)
            {
                if (scan != null)
                    return scan.Task;
                var current = scan = new TaskCompletionSource<bool>();
                Task.Delay(ScanTimeout).ContinueWith(t => EndScan(current));
                return current.Task;
            }
        }

        public Task StopScanningForDevicesAsync()
        {
            EndScan(scan);
            return Task.CompletedTask;
        }

        void EndScan(TaskCompletionSource<bool> current)
        {
            lock (devices)
            {
                if (current == null || current != scan)
                    return;
                scan = null;
            }
            current.TrySetResult(true);
        }

        /// <summary>
        /// One advertisement received by the radio: the same id is always the same device, whose
        /// name, rssi and records take the new values. It is passed on only while scanning.
        /// </summary>
        public void Advertise(Guid id, string name, int rssi, params byte[][] records)
        {
            Device device;
            lock (devices)
            {
                if (!devices.TryGetValue(id, out device))
                    devices[id] = device = new Device { Id = id };
            }
            device.Name = name;
            device.Rssi = rssi;
            device.AdvertisementRecords = records.Select(r => new AdvertisementRecord(r)).ToList();
            if (IsScanning)
                DeviceAdvertised?.Invoke(this, new DeviceEventArgs { Device = device });
        }
    }

    class Device : IDevice
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Rssi { get; set; }
        public IList<AdvertisementRecord> AdvertisementRecords { get; set; }
    }
}

namespace Plugin.BLE.Abstractions
{
    public enum BluetoothState { On, Off }

    public enum ScanMode { LowLatency }

    public class AdvertisementRecord
    {
        public AdvertisementRecord(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }
}

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IBluetoothLE
    {
        BluetoothState State { get; }
        event EventHandler StateChanged;
        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        int ScanTimeout { get; set; }
        ScanMode ScanMode { get; set; }
        bool IsScanning { get; }
        event EventHandler<DeviceEventArgs> DeviceAdvertised;
        Task StartScanningForDevicesAsync();
        Task StopScanningForDevicesAsync();
    }

    public interface IDevice
    {
        Guid Id { get; }
        string Name { get; }
        int Rssi { get; }
        IList<AdvertisementRecord> AdvertisementRecords { get; }
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    public class DeviceEventArgs : System.EventArgs
    {
        public IDevice Device { get; set; }
    }
}
