/*
 * Code-behind for a XAML menu page that copies its five named buttons into public fields so that
 * other code can reach them, for example to attach click handlers.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage1Master : ContentPage
    {
        public Button BtnHistory;
        public Button BtnAlert;
        public Button BtnSettings;
        public Button BtnHelp;
        public Button BtnHome;

        public MasterDetailPage1Master()
        {
            InitializeComponent();
			// These copies must come after InitializeComponent, which builds the XAML elements;
			// copied earlier, the fields would hold null.
			BtnHistory = btnHistory;
			BtnHome = btnHome;
			BtnAlert = btnAlert;
			BtnHelp = btnHelp;
			BtnSettings = btnSettings;

		}
    }
}
