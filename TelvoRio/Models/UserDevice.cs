/*
 * The constructor fills the four device identifiers from the IDevice implementation registered
 * with DependencyService; Id, Name, FamilyName and Email are left for callers to set.
 */
using System.Runtime.CompilerServices;
using TelvoRio.Interfaces;

namespace TelvoRio.Models
{
    public class UserDevice
    {
        public int Id { get; set; }

        public string IMEI1 { get; set; }
        public string IMEI2 { get; set; }
        public string SN { get; set; }
        public string SystemId { get; set; }
        public string Name { get; set; }
        public string FamilyName { get; set; }
        public string Email { get; set; }
        public UserDevice()
        {
            // A registered IDevice implementation must exist before any UserDevice is constructed.
            var myDevice = Xamarin.Forms.DependencyService.Get<IDevice>();

            IMEI1 = myDevice.GetIMEI1();
            IMEI2 = myDevice.GetIMEI2();
            SN    = myDevice.GetSN();
            SystemId = myDevice.GetSystemId();
        }
    }
}
