/*
 * Stores the entered name, family name and email on the shared App.Device, then asks
 * App.WebService.CheckUserDeviceAsync whether this device may use the app. A null reply means the
 * server could not be reached and "-1" means the device is refused. Any other reply begins with a
 * yyyy-MM-dd subscription end date, optionally followed by an IP address. The reply is kept in
 * Application.Current.Properties, and the main page and BLE scan open only while that date has not
 * passed.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Globalization;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthentificationPage : ContentPage
    {
        public AuthentificationPage()
        {
            InitializeComponent();
        }

        private async void Valide_Clicked(object sender, EventArgs e)
        {
            string Name = NameEntry.Text;
            string FamilyName = FamilyNameEntry.Text;
            string Email = EmailEntry.Text;

            // Only null is rejected here, so a field holding an empty string still passes.
            if (Name != null && FamilyName != null && Email != null)
            {
                App.Device.Name = Name;
                App.Device.FamilyName = FamilyName;
                App.Device.Email = Email;

                var res = await App.WebService.CheckUserDeviceAsync();

                if (res == null)
                {
                    await DisplayAlert("Alert", "Problème de connexion avec le serveur . Vérifiez votre connexion", "OK");
                }
                else
                {
                    if (res == "-1")
                    {
                        await DisplayAlert("Alert", "Votre téléphone n'est pas autorisé à utiliser cette application . Veuillez contacter l'entreprise pour plus d'informations", "OK");
                    }
                    else
                    {
                        Application.Current.Properties["IMEIValide"] = true;

                        // The first ten characters are the date; whatever follows, possibly
                        // nothing, is taken as the IP.
                        var date_sub_string = res.Substring(0, 10);
                        var ip = res.Substring(10);
                        // The invariant culture makes parsing independent of the phone's locale
                        // settings.
                        DateTime dateValidite = DateTime.ParseExact(date_sub_string, "yyyy-MM-dd", CultureInfo.InvariantCulture).Date;

                        Application.Current.Properties["DateFinAbonnement"] = dateValidite;

                        // This save covers IMEIValide and DateFinAbonnement; AdresseIp is set only
                        // after it.
                        await Application.Current.SavePropertiesAsync();
                       
                        if (ip!="" && ip!=null)
                        {
                            Application.Current.Properties["AdresseIp"] = ip;

                        }
                        // Both sides are whole days, so the end date itself still counts as valid.
                        if (DateTime.Now.Date <= dateValidite)
                        {
                            Application.Current.MainPage = new MasterDetailPage1();

                            App.BleService.OnScan();
                        }
                        else
                        {
                            await DisplayAlert("Alert", "Date expirée", "OK");
                        }
                    }
               }
            }
            else
            {
                await DisplayAlert("Alert", "Veuillez svp remplir tous les champs ", "Ok");
            }
        }
    }
}
