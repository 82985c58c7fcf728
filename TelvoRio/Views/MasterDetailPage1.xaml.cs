/*
 * Connects the menu pane's buttons to handlers that switch the detail area of this master-detail
 * page. Each handler replaces Detail with a new NavigationPage that wraps one destination page and
 * uses the same bar color, then closes the menu by clearing IsPresented.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage1 : MasterDetailPage
    {
        public MasterDetailPage1()
        {
            InitializeComponent();
            // Handlers are attached only after InitializeComponent, so that the menu page and its
            // buttons already exist.
            MasterPage.BtnHome.Clicked += btnHome_Clicked;
            MasterPage.BtnAlert.Clicked += btnAlert_Clicked;
            MasterPage.BtnHistory.Clicked += btnHistory_Clicked;
            MasterPage.BtnSettings.Clicked += btnSettings_Clicked;
            MasterPage.BtnHelp.Clicked += btnHelp_Clicked;
        }

        #region Methodes
        private void btnHistory_Clicked(object sender, EventArgs e)
        {
            // Each click builds a new page and a new navigation stack. Any state from an earlier
            // visit to that page, and any pages pushed on the old stack, are dropped.
            Detail = new NavigationPage(new HistoryDevicesPage())
            {
                BarBackgroundColor = Color.FromHex("#088DA5")
            };
            // Clearing IsPresented hides the menu pane after a choice, so the new detail page is
            // shown.
            IsPresented = false;
        }

        private void btnAlert_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new AlertsPage())
            {
                BarBackgroundColor = Color.FromHex("#088DA5")
            };
            IsPresented = false;
        }

        private void btnHome_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new MainPage())
            {
                BarBackgroundColor = Color.FromHex("#088DA5")
            };
            IsPresented = false;
        }

        private void btnSettings_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new GlobalSettings())
            {
                BarBackgroundColor = Color.FromHex("#088DA5")
            };
            IsPresented = false;
        }

        private void btnHelp_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new HelpPage())
            {
                BarBackgroundColor = Color.FromHex("#088DA5")
            };
            IsPresented = false;
        }
        #endregion
    }
}
