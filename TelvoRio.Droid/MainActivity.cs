/*
 * Android launch activity: it registers the platform services the shared App uses, sets Forms
 * layout resources, the notification icon and a component license, then initializes Forms and
 * loads the shared App.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using TelvoRio.Interfaces;
using TelvoRio.Droid;
using Plugin.LocalNotifications;
using Syncfusion.Licensing;
using Xamarin.Forms.Platform.Android;

namespace TelvoRio.Droid
{
    [Activity(Label = "Sirius Station", Icon = "@drawable/SiriusIcon", Theme = "@style/MyTheme.Splash", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Set before new App() runs at the end, so the shared code finds these already
            // assigned.
            App.ConnectWifi = new ConnectToWifi();
            App.enableBlth = new BluetoothActivate();
            // Must be set before base.OnCreate, which uses these tab bar and toolbar layouts.
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);


            LocalNotificationsImplementation.NotificationIconId = Resource.Drawable.SiriusIcon;
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");

            // Forms.Init must precede LoadApplication.
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());

            }
    }
}
