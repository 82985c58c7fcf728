/*
 * Drives the app's pages the way a user would, on the one app the shared fixture started. Each
 * test puts a page on screen with Show, reaches its controls by x:Name or by walking the logical
 * tree, and acts through the controls' own Send methods. Background work is awaited with
 * AppFixture.Until, and alerts are read from Screen.Alerts through NextAlert. Bluetooth,
 * connectivity and the server address are shared by every class in the App collection, so tests
 * that turn them off restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.Connectivity;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfRangeSlider.XForms;
using Syncfusion.XForms.ComboBox;
using TelvoRio.Models;
using TelvoRio.ModelViews;
using TelvoRio.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TelvoRio.Tests
{
    [Collection("App")]
    public class ScreenTests
    {
        readonly AppFixture app;

        public ScreenTests(AppFixture app)
        {
            this.app = app;
            // The fixture starts the scan at most once, so any class may construct first and later
            // constructors find the scan already running.
            app.StartScan();
        }

        /// <summary>
        /// Puts the page on screen inside a NavigationPage, as the app's menu does.
        /// </summary>
        static T Show<T>(T page) where T : Page
        {
            // The NavigationPage gives the page a Navigation stack, so pages it pushes land there
            // and NavigationStack.Last() is the newest one.
            Application.Current.MainPage = new NavigationPage(page);
            return page;
        }

        static IEnumerable<Element> Tree(Element element)
        {
            // Pre-order walk: the element itself, then each logical child's subtree in order, so
            // the root is included and a parent comes before its children.
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));
        }

        static T Find<T>(Element element)
        {
            // Returns the first match in that walk, so Find<Button>(page) is the earliest button
            // in the tree; First throws when there is none.
            return Tree(element).OfType<T>().First();
        }

        /// <summary>
        /// What the user picks in a combo box.
        /// </summary>
        static void Pick<T>(Page page, string name, Func<T, bool> match)
        {
            var box = page.FindByName<SfComboBox>(name);
            box.SelectedItem = box.DataSource.Cast<T>().First(match);
        }

        /// <summary>
        /// Runs the action and returns the alert it brings up.
        /// </summary>
        static async Task<string> NextAlert(Action action)
        {
            // Alerts raised before the action are skipped by index; the first new one is returned,
            // even if the action raised several.
            int before = Screen.Alerts.Count;
            action();
            // Until fails after 200 polls of 50 ms, about ten seconds.
            await AppFixture.Until(() => Screen.Alerts.Count > before);
            return Screen.Alerts[before];
        }

        [Fact]
        public async Task RegistrationChecksItsFieldsThenAsksTheServer()
        {
            // FirstPage keeps the NavigationPage the app opened with, even after other tests
            // replaced MainPage.
            var page = (AuthentificationPage)((NavigationPage)app.FirstPage).CurrentPage;
            var validate = Find<Button>(page);
            page.FindByName<Entry>("NameEntry").Text = "Léa";
            page.FindByName<Entry>("FamilyNameEntry").Text = "Martin";
            Assert.Equal("Alert: Veuillez svp remplir tous les champs ", await NextAlert(validate.SendClicked));
            Assert.Null(App.Device.Name);

            page.FindByName<Entry>("EmailEntry").Text = "lea.martin@example.org";
            Assert.Contains("n'est pas autorisé", await NextAlert(validate.SendClicked));
            // A port where nothing listens turns the same request into a connection alert. The
            // finally block restores the address because every later test uses the same web
            // service.
            App.WebService.ChangeIp(app.DeadAddress);
            try
            {
                Assert.Contains("Problème de connexion", await NextAlert(validate.SendClicked));
            }
            finally
            {
                App.WebService.ChangeIp(app.Address);
            }
            Assert.False(Application.Current.Properties.ContainsKey(App.IMEIValideKey));
        }

        [Fact]
        public async Task SensorListFollowsBluetoothSynchronisesAndOpensDetails()
        {
            var sensor = SensorTests.Advertise(Guid.NewGuid(), "Bureau", SensorTests.Ruuvi(20));
            var page = Show(new MainPage());
            // The scan's list already holds sensors from other tests, so the title is compared
            // with its live count rather than a fixed number.
            Assert.Equal("Capteurs détectés (" + App.BleService.BleDevicesList.Count + ")", page.Title);

            // With Bluetooth off, the list should hide and the Bluetooth grid's button should open
            // the system Bluetooth settings. Bluetooth is turned back on so the shared scan keeps
            // receiving advertisements.
            CrossBluetoothLE.Current.State = BluetoothState.Off;
            try
            {
                Assert.False(page.FindByName<Grid>("GridListView").IsVisible);
                Find<Button>(page.FindByName<Grid>("GridBluetooth")).SendClicked();
                Assert.Equal("android.settings.BLUETOOTH_SETTINGS", Context.StartedActivities.Last().Action);
            }
            finally
            {
                CrossBluetoothLE.Current.State = BluetoothState.On;
            }
            Assert.False(page.FindByName<Grid>("GridBluetooth").IsVisible);

            // Single also asserts that the page has exactly one toolbar item.
            var synchronise = (IMenuItemController)page.ToolbarItems.Single();
            Assert.Equal(": Synchronisation terminée", await NextAlert(synchronise.Activate));
            CrossConnectivity.Current.IsConnected = false;
            try
            {
                Assert.Equal("Alert: Pas de connexion Internet ", await NextAlert(synchronise.Activate));
            }
            finally
            {
                CrossConnectivity.Current.IsConnected = true;
            }

            page.FindByName<ListView>("lv_deviceList").SelectedItem = sensor;
            Assert.Same(sensor, Assert.IsType<DetailsPage>(page.Navigation.NavigationStack.Last()).BindingContext);
        }

        [Fact]
        public async Task DetailsFollowTheSensorAndOpenItsPages()
        {
            var sensor = SensorTests.Advertise(Guid.NewGuid(), "Atelier", SensorTests.Ruuvi(18));
            // The history page opened further down lists stored readings, so the test waits for
            // this sensor's first one.
            await AppFixture.Until(() => App.Database.getCharacteresticDataByGuidAsync(sensor.GUID).Result.Count == 1);
            var page = Show(new DetailsPage(sensor));
            Assert.Equal("Atelier", page.FindByName<Label>("NameLabel").Text);
            Assert.Equal(" 18 °C", page.FindByName<Label>("temperatureLabel").Text);

            // The page is bound to the same BleDevice object the scan updates, so the label
            // follows the new reading without any wait.
            SensorTests.Advertise(sensor.GUID, "Atelier", SensorTests.Ruuvi(19));
            Assert.Equal(" 19 °C", page.FindByName<Label>("temperatureLabel").Text);

            foreach (IMenuItemController item in page.ToolbarItems)
                item.Activate();
            // Three toolbar items, each pushing a page onto DetailsPage, bring the stack to four,
            // in item order.
            await AppFixture.Until(() => page.Navigation.NavigationStack.Count == 4);
            var stack = page.Navigation.NavigationStack;
            Assert.IsType<datePick>(stack[1]);
            Assert.IsType<Settings>(stack[2]);
            var readings = stack[3].FindByName<ListView>("lv_historique").ItemsSource.Cast<CharacteresticData>();
            Assert.Equal(18, Assert.Single(readings).Temperature);
        }

        [Fact]
        public void SensorSettingsLandInTheLocalDatabase()
        {
            var sensor = new BleDevice { GUID = Guid.NewGuid(), Name = "Garage" };
            App.Database.SaveBleDevice(sensor);
            var page = Show(new Settings(sensor));

            // Each change is expected to be written to the local database at once, so the database
            // is read afterwards without waiting.
            page.FindByName<Switch>("tempy_switch").IsToggled = true;
            page.FindByName<SfRangeSlider>("Slide_Hum").RangeStart = 20;
            var name = page.FindByName<EntryCell>("NameEntry");
            name.Text = "Remise";
            ((IEntryCellController)name).SendCompleted();
            // The unit is picked before the value; two hours is stored as 2 × 60 = 120 minutes.
            Pick<string>(page, "comboBoxIntervalUnit", unit => unit == "Heure");
            Pick<TimeScan>(page, "comboBoxIntervalValue", time => time.Val == 2);

            var stored = App.Database.getBleDeviceByGuid(sensor.GUID);
            Assert.True(stored.NotifTemperature);
            Assert.Equal((20.0, 100.0), (stored.MinHumidity, stored.MaxHumidity));
            Assert.Equal("Remise", stored.Name);
            Assert.Equal(120, stored.IntervalMinToSaveData);
        }

        static async Task AssertChartsShow(Page page, string hour)
        {
            // A function rather than a list, so each call reads whichever page is on top of the
            // stack at that moment.
            Func<IEnumerable<ChartSeries>> series = () => Tree(page.Navigation.NavigationStack.Last()).OfType<SfChart>().SelectMany(chart => chart.Series);
            await AppFixture.Until(() => page.Navigation.NavigationStack.Last() is GraphesPage && series().All(s => s.ItemsSource != null));
            Assert.Equal(9, series().Count());
            foreach (var bound in series())
                Assert.Equal(hour, Assert.Single(bound.ItemsSource.Cast<HistoriqueHeure>()).Heure);
        }

        [Fact]
        public async Task DayHistoryChartsTheServersHours()
        {
            var sensor = SensorTests.Advertise(Guid.NewGuid(), "Veranda", SensorTests.Ruuvi(24));
            // The charts come from the server, so the test waits for a reading marked Saved, that
            // is, uploaded.
            await AppFixture.Until(() => App.Database.getCharacteresticDataByGuidAsync(sensor.GUID).Result.Any(d => d.Saved));
            // Label of the current hour, e.g. at 14:20 it is "14h-15h", the format the server's
            // summaries use.
            string hour = DateTime.Now.Hour + "h-" + (DateTime.Now.Hour + 1) + "h";

            var pick = Show(new datePick(sensor));
            Find<Button>(pick).SendClicked();
            await AssertChartsShow(pick, hour);

            // This fresh sensor has no readings yesterday, so the same button now brings the
            // no-data alert instead of charts.
            pick.FindByName<DatePicker>("dayDatePicker").Date = DateTime.Today.AddDays(-1);
            Assert.Equal("Alert: Il n'ya aucune donnée pour cette date ", await NextAlert(Find<Button>(pick).SendClicked));

            var devices = Show(new HistoryDevicesPage());
            Pick<BleDevice>(devices, "comboBoxDevice", device => device == sensor);
            Find<Button>(devices).SendClicked();
            await AssertChartsShow(devices, hour);
        }

        [Fact]
        public async Task TodaysAlertsAreListedWithTheirSensor()
        {
            App.BleService.RefreshScan();
            var none = Show(new AlertsPage());
            // The page fills its list in the background, so the label is read only once
            // ItemsSource is set.
            await AppFixture.Until(() => none.FindByName<ListView>("lv_AlertsList").ItemsSource != null);
            Assert.Contains("pas d'alertes", none.FindByName<Label>("Alerts_info").Text);

            var sensor = SensorTests.Advertise(Guid.NewGuid(), "Salon", SensorTests.Ruuvi(21));
            // A reading flagged now counts among today's alerts. The test expects it to be the
            // only one listed, under the sensor's name.
            App.Database.SaveCharacteresticData(new CharacteresticData { BleDeviceId = sensor.GUID, DateEnrg = DateTime.Now, FlagAlert = true, Temperature = 35 });
            var page = Show(new AlertsPage());
            await AppFixture.Until(() => page.FindByName<ListView>("lv_AlertsList").ItemsSource != null);
            var alert = Assert.Single(page.FindByName<ListView>("lv_AlertsList").ItemsSource.Cast<Alert>());
            Assert.Equal(("Salon", 35.0), (alert.NameDevice, alert.Temperature));
        }

        [Fact]
        public void GeneralSettingsAreSavedAndApplied()
        {
            var page = Show(new GlobalSettings());
            Pick<string>(page, "comboBoxTimeUnit", unit => unit == "Minute");
            Pick<TimeScan>(page, "comboBoxTimeValue", time => time.Val == 5);
            Pick<string>(page, "comboBoxIntervalUnit", unit => unit == "Seconde");
            Pick<TimeScan>(page, "comboBoxIntervalValue", time => time.Val == 30);
            Pick<Value>(page, "comboBoxAlertRepetitionValue", value => value.val == 2);
            Pick<Value>(page, "comboBoxAlertIntervalValue", value => value.val == 10);
            Pick<Value>(page, "comboBoxLocalDbIntervalValue", value => value.val == 7);

            var properties = Application.Current.Properties;
            // Five minutes becomes 300 seconds, both in the saved property and in the running scan
            // service. This replaces the fixture's one-hour TimeToScan for tests that run later.
            Assert.Equal((300, 300), ((int)properties["TimeToScan"], App.BleService.TimeToScan));
            // Thirty seconds is held in minutes: 30 / 60 = 0.5.
            Assert.Equal((0.5, 0.5), ((double)properties["IntervalForScan"], App.BleService.IntervalForScan));
            Assert.Equal((2, 2), ((int)properties["NbRepetitionAlert"], App.NotificationsService.AlertRepetition));
            Assert.Equal((10, 10.0), ((int)properties["TimeBetweenAlerts"], App.NotificationsService.IntervalBetweenAlerts));
            Assert.Equal((7, 7), ((int)properties["NbDaysLocalDataSaved"], App.Database.NbDaysToStoreOnLocalDb));
        }

        [Fact]
        public void MenuButtonsSwapTheDetailAndCloseTheMenu()
        {
            var menu = new MasterDetailPage1();
            Application.Current.MainPage = menu;
            var master = (MasterDetailPage1Master)menu.Master;
            var buttons = new (Button, Type)[]
            {
                (master.BtnAlert, typeof(AlertsPage)), (master.BtnHistory, typeof(HistoryDevicesPage)),
                (master.BtnSettings, typeof(GlobalSettings)), (master.BtnHelp, typeof(HelpPage)), (master.BtnHome, typeof(MainPage))
            };
            foreach (var (button, page) in buttons)
            {
                // Opening the menu before each click lets every button show on its own that it
                // closes the menu.
                menu.IsPresented = true;
                button.SendClicked();
                Assert.IsType(page, ((NavigationPage)menu.Detail).CurrentPage);
                Assert.False(menu.IsPresented);
            }
        }

        [Fact]
        public void WifiSetupOpensTheWifiSettings()
        {
            App.ConnectWifi.setupWifi();
            // Context.StartedActivities keeps started intents in order, so Last is the one
            // setupWifi just started.
            Assert.Equal("android.settings.WIFI_SETTINGS", Context.StartedActivities.Last().Action);
        }
    }
}
