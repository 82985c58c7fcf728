/*
 * Contract with a single void method, setupWifi, taking no arguments.
 */
namespace TelvoRio.Interfaces
{
    public interface IAccessToWifi
    {
        void setupWifi();
    }
}
