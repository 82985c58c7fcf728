/*
 * Content page whose code-behind only loads its XAML layout and adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage1Detail : ContentPage
    {
        public MasterDetailPage1Detail()
		{
            InitializeComponent();             
		}
	}
}
