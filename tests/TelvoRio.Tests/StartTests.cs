/*
 * Checks what start-up left behind: an unregistered phone opens on the registration page inside a
 * blue-barred NavigationPage, and App.Device holds the identifiers the fixture set in the
 * environment.
 */
using TelvoRio.Views;
using Xamarin.Forms;
using Xunit;

namespace TelvoRio.Tests
{
    [Collection("App")]
    public class StartTests
    {
        readonly AppFixture app;

        public StartTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void UnregisteredPhoneStartsOnTheRegistrationPage()
        {
            // FirstPage was taken right after MainActivity's create, so pages other tests show
            // later don't change this check.
            var navigation = Assert.IsType<NavigationPage>(app.FirstPage);
            Assert.IsType<AuthentificationPage>(navigation.CurrentPage);
            Assert.Equal(Color.FromHex("#007AFF"), navigation.BarBackgroundColor);
            Assert.Equal(AppFixture.Imei1, App.Device.IMEI1);
            Assert.Equal(AppFixture.Imei2, App.Device.IMEI2);
            Assert.Equal(AppFixture.SimSerial, App.Device.SN);
        }
    }
}
