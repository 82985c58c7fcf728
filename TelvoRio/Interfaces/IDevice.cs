/*
 * Contract for four string identifier getters, which UserDevice resolves through
 * DependencyService.
 */
namespace TelvoRio.Interfaces
{
    public interface IDevice
    {
        string GetIMEI1();
        string GetIMEI2();
        string GetSystemId();
        string GetSN();
    }
}
