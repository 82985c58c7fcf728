/*
 * Sets up the app's shared services and chooses the first page. Each service is built on first
 * access to its static property, reads its settings from Application.Current.Properties at that
 * moment, and is reused afterwards. The constructor calls CheckUser. With no device flag stored it
 * shows the authentication page. With an end date later than today it shows the main page, starts
 * scanning, and refreshes the stored address and end date from one web response: the first ten
 * characters are a date and the rest is the address.
 */
using System;
using System.Globalization;
using TelvoRio.Interfaces;
using TelvoRio.Models;
using TelvoRio.Services;
using TelvoRio.Views;
using Syncfusion.Licensing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio
{
	public partial class App : Application
	{
        public const string IMEIValideKey = "IMEIValide";
        public const string DateAbonnementKey = "DateFinAbonnement";
        public const string AddresseIpKey = "AdresseIp";
        public const string NbDaysLocalDataSavedKey = "NbDaysLocalDataSaved";

        public static IAccessToWifi ConnectWifi { get; set; }
        public static IBluetoothEnable enableBlth { get; set; }

        /// <summary>
        /// These stay null until their property is first read and are never reset. Later changes to
        /// stored settings therefore reach an existing instance only through WebService.ChangeIp.
        /// </summary>
        private static SynchronisationService _synchroService;
        private static StoreSqLiteService _database;
        private static WebService _webService;
        private static BleScanService _bleService;
        private static LocalNotificationsService _notificationService;
        private static UserDevice _device;

        public static BleScanService BleService
        {
            get
            {
                if (_bleService == null)
                {
                    // Stored values go through Convert.ToInt16, so they must be whole numbers from
                    // -32768 to 32767. Otherwise the getter throws and nothing is cached.
                    int durationOfScan;
                    if (Application.Current.Properties.ContainsKey("TimeToScan"))
                        durationOfScan = Convert.ToInt16(Application.Current.Properties["TimeToScan"].ToString());
                    else
                        durationOfScan = 20;
                    double intervalBetweenScan;
                    if (Application.Current.Properties.ContainsKey("IntervalForScan"))
                        intervalBetweenScan = Convert.ToDouble(Application.Current.Properties["IntervalForScan"].ToString());
                    else
                        intervalBetweenScan = 1;

                    _bleService = new BleScanService(durationOfScan, intervalBetweenScan);
                }
                return _bleService;
            }
        }

        public static StoreSqLiteService Database
        {
            get
            {
                if (_database == null)
                {
                    _database = new StoreSqLiteService(DependencyService.Get<ILocalFileHelper>().GetLocalFilePath("DalrilinBl.db3"));

                    // The stored value is unboxed directly, so it must have been saved as an int.
                    // Without a stored value, five days are kept.
                    if (Application.Current.Properties.ContainsKey(NbDaysLocalDataSavedKey))
                        _database.NbDaysToStoreOnLocalDb = (int) Application.Current.Properties[NbDaysLocalDataSavedKey];
                    else
                        _database.NbDaysToStoreOnLocalDb = 5;
                }


                return _database;
            }
        }

        public static WebService WebService
        {
            get
            {
                if (_webService == null)
                {
                    // Without a stored address the service starts at a fixed default, which
                    // UpdateIpAdresse can later replace both in storage and in the live instance.
                    if(Application.Current.Properties.ContainsKey(AddresseIpKey))
                        _webService = new WebService(Application.Current.Properties[AddresseIpKey].ToString());
                    else
                        _webService = new WebService("203.0.113.10");
                }
                   
                return _webService;
            }
        }

        public static SynchronisationService SynchroService
        {
            get
            {
                if (_synchroService == null)
                    _synchroService = new SynchronisationService();
                return _synchroService;

            }
        }

        public static LocalNotificationsService NotificationsService
        {
            get
            {
                if (_notificationService == null)
                {
                    int nbRepetition;
                    if (Application.Current.Properties.ContainsKey("NbRepetitionAlert"))
                        nbRepetition = Convert.ToInt16(Application.Current.Properties["NbRepetitionAlert"].ToString());
                    else
                        nbRepetition = 3;
                    // The interval is held as a double but read through Convert.ToInt16, so only
                    // whole-number text is accepted here.
                    double intervalBetweenNotify;
                    if (Application.Current.Properties.ContainsKey("TimeBetweenAlerts"))
                        intervalBetweenNotify = Convert.ToInt16(Application.Current.Properties["TimeBetweenAlerts"].ToString());
                    else
                        intervalBetweenNotify = 1;

                    _notificationService = new LocalNotificationsService(nbRepetition, intervalBetweenNotify);
                }
                    
                return _notificationService;
            }
        }

        public static UserDevice Device
        {
            get
            {
                if (_device == null)
                    _device = new UserDevice();
                return _device;
            }
        }

        public App ()
		{
			InitializeComponent();

            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
         
            // CheckUser is async void, so the constructor returns at its first await. By then both
            // branches have already assigned MainPage.
            CheckUser();
        }


        /// <summary>
        /// Null or empty responses leave the stored address unchanged.
        /// </summary>
        public async void UpdateIpAdresse()
        {
            string commune = await WebService.GetInfosUserDeviceAsync();
            if (commune != null && commune != "")
            {
                try
                {
                    // A 22-character response yields its last 12 characters, and exactly ten
                    // characters yields an empty address. Anything shorter throws, and the empty
                    // catch keeps the old address.
                    string nouvIp = commune.Substring(10);

                    Application.Current.Properties[AddresseIpKey] = nouvIp;
                    await Application.Current.SavePropertiesAsync();

                    WebService.ChangeIp(nouvIp);
                }
                catch (Exception) { }
            }
            
        }

		private async void CheckUser()
		{


            if (Application.Current.Properties.ContainsKey(IMEIValideKey))
            {   
                if (Application.Current.Properties.ContainsKey(DateAbonnementKey))
                {
                    DateTime dateAbonDate = ((DateTime)Application.Current.Properties[DateAbonnementKey]).Date;

                    // The subscription counts only strictly before its end date. On that date or
                    // later, or with no date stored, this method assigns no page.
                    if (DateTime.Now.Date < dateAbonDate)
                    {
                        MainPage = new MasterDetailPage1();
                        BleService.OnScan();
                        // This call is not awaited, so its request runs alongside the one on the
                        // next line.
                        UpdateIpAdresse();
                      
                        string commune = await WebService.GetInfosUserDeviceAsync();
                        if (commune != null && commune != "")
                        {
                            try
                            {
                                string nouvIp = commune.Substring(0,10);

                                // The pattern is exact and culture-invariant, so a malformed
                                // prefix throws into the empty catch and the previous date stays.
                                // The new date takes effect only on the next CheckUser run.
                                Application.Current.Properties[DateAbonnementKey] = DateTime.ParseExact(nouvIp, "yyyy-MM-dd", CultureInfo.InvariantCulture).Date;
                                await Application.Current.SavePropertiesAsync();
                            }
                            catch (Exception) { }
                        }


                        // This runs only on the valid-subscription path, after both awaits,
                        // whether or not the date refresh succeeded.
                        Database.DeleteSavedCharacteresticData();
                    }
                }

            }
            else
            {
                NavigationPage navigationPage = new NavigationPage(new AuthentificationPage());
                navigationPage.BarBackgroundColor = Color.FromHex("#007AFF");
                MainPage = navigationPage;
            }
        }

		protected override async void OnStart ()
		{
            // Handle when your app starts
        }

		protected override void OnSleep ()
		{
        
        }

		protected override void OnResume ()
		{
            // Handle when your app resumes
		}

	}
}
