/*
 * Contract with a single void method, EnableBluetooth, taking no arguments.
 */
namespace TelvoRio.Interfaces
{
    public interface IBluetoothEnable
    {
        void EnableBluetooth();
    }
}
