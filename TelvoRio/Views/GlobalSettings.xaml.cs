/*
 * Loads stored scan, alert and local-data settings into Syncfusion combo boxes and saves the
 * user's choices. The constructor gives each settings section its binding context. It then turns
 * the stored scan time (seconds) and scan interval (minutes) into a value plus a unit, or shows
 * defaults when nothing is stored. Each validate handler reads a selection, converts it to the
 * stored unit, writes it to Application.Current.Properties, calls SavePropertiesAsync and pushes
 * it to the running service. The unit handlers replace a section's binding context with a
 * TimeModalView for the chosen unit.
 */
using TelvoRio.ModelViews;
using TelvoRio.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelvoRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GlobalSettings : ContentPage
	{
        #region constant keys
        /// <summary>
        /// Keys into Application.Current.Properties. The handlers store TimeToScan in seconds and
        /// IntervalForScan in minutes, and the constructor decodes them with those units.
        /// </summary>
        const string _timeToScanKey = "TimeToScan";
        const string _intervalForScanKey = "IntervalForScan";
        const string _alertRepetitionKey = "NbRepetitionAlert";
        const string _intervalBetweenAlertsKey = "TimeBetweenAlerts";
        const string _NbDaysLocalDataSavedKey = "NbDaysLocalDataSaved";
        #endregion

        #region constructor
        public GlobalSettings ()
		{
            InitializeComponent();

            TimeSettings.BindingContext = new TimeModalView(TimeUnitEnum.Seconde);
            IntervalSettings.BindingContext = new TimeModalView(TimeUnitEnum.Minute);
            AlertModalView alertModalView = new AlertModalView();//thi modal is diplayed in the two containers as iit contains all alerts collection
            AlertSettings.BindingContext = alertModalView;
            AlertIntervalSettings.BindingContext = alertModalView;
            LocalDbSettings.BindingContext = new LocalDbSettingsModalView();
               
            //if this settings are setted set the value
            if (Application.Current.Properties.ContainsKey(_timeToScanKey))
            {
                TimeUnitEnum timeUnit;
                // The stored value is in seconds. Convert.ToInt16 throws when the text is not
                // numeric or lies outside -32768..32767.
                int value = Convert.ToInt16(Application.Current.Properties[_timeToScanKey].ToString());

                // The comparisons are strict and the division is integer. So 7200 becomes 120 and
                // then 2 Heure, 90 becomes 1 Minute, and 60 stays 60 Seconde.
                if ( value > 60)
                {
                    value /= 60;
                    if(value > 60)
                    {
                        value /= 60;
                        timeUnit = TimeUnitEnum.Heure;
                    }
                    else
                    {
                        timeUnit = TimeUnitEnum.Minute;
                    }
                }
                else
                {
                    timeUnit = TimeUnitEnum.Seconde;
                }

                comboBoxTimeUnit.SelectedValue = timeUnit;
                // The value is selected by its string form, so it must match an item in the value
                // combo box.
                comboBoxTimeValue.SelectedValue = value.ToString();
            }
            else
            {
                //default value
                comboBoxTimeUnit.SelectedValue = TimeUnitEnum.Seconde;
                comboBoxTimeValue.SelectedValue = "20";
            }

            if (Application.Current.Properties.ContainsKey(_intervalForScanKey))
            {
                TimeUnitEnum timeUnit;

                // The stored value is in minutes and may be fractional. So 120 becomes 2 Heure,
                // 0.5 becomes 30 Seconde, and 60 stays 60 Minute.
                double value = Convert.ToDouble(Application.Current.Properties[_intervalForScanKey].ToString());

                if (value > 60)
                {
                    value /= 60;
                    timeUnit = TimeUnitEnum.Heure;
                }
                else if( value<1)
                {
                    timeUnit = TimeUnitEnum.Seconde;
                    value *= 60;
                }
                else
                {
                    timeUnit = TimeUnitEnum.Minute;
                }

                comboBoxIntervalUnit.SelectedValue = timeUnit;
                comboBoxIntervalValue.SelectedValue = value.ToString();
            }
            else
            {
                //default value
                comboBoxIntervalUnit.SelectedValue = TimeUnitEnum.Minute;
                comboBoxIntervalValue.SelectedValue = "1";
            }

            // These three values are read from the live services rather than from Properties.
            comboBoxAlertRepetitionValue.SelectedValue = App.NotificationsService.AlertRepetition.ToString();
            comboBoxAlertIntervalValue.SelectedValue = App.NotificationsService.IntervalBetweenAlerts.ToString();
            comboBoxLocalDbIntervalValue.SelectedValue = App.Database.NbDaysToStoreOnLocalDb.ToString();
        }

        #endregion

        /// <summary>
        /// Only the base behaviour runs here.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

             
        }

        #region Time for the scan handlers

        void OnValidateTime(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // If parsing fails, timeUnit holds the enum's default value.
            Enum.TryParse(comboBoxTimeUnit.SelectedValue.ToString(),out TimeUnitEnum timeUnit);
            int temps = Convert.ToInt16(comboBoxTimeValue.SelectedValue.ToString());
            // DisplayAlert is not awaited, so saving goes ahead while the message shows. The
            // message uses the value as entered, before conversion.
            DisplayAlert("", $"Temps pour le scan : {temps} " + timeUnit.ToString(), "OK");

            //save value parameter
            if (timeUnit == TimeUnitEnum.Minute)
            {
                // Converts to seconds to match the constructor's decoding: 5 Minute gives 300 and
                // 2 Heure gives 7200.
                temps *= 60;
            }
            else if (timeUnit == TimeUnitEnum.Heure)
            {
                temps *= 3600;
            }

            Application.Current.Properties[_timeToScanKey] = temps;
            // Not awaited, so the handler returns before the properties are written.
            Application.Current.SavePropertiesAsync();

            //apply
            App.BleService.TimeToScan = temps;
            
        }

        void OnUnitTimeSelected(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // Rebuilds the time section's binding context for the newly selected unit.
            Enum.TryParse(comboBoxTimeUnit.SelectedValue.ToString(), out TimeUnitEnum timeUnit);

            //display as subtitle
            TimeSettings.BindingContext = new TimeModalView(timeUnit);
        }

        void OnUnitIntervalSelected(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // Same as for the scan time, but for the interval section.
            Enum.TryParse(comboBoxIntervalUnit.SelectedValue.ToString(), out TimeUnitEnum timeUnit);

            //ModelViewChanged
            IntervalSettings.BindingContext = new TimeModalView(timeUnit);
        }

        void OnValidateInterval(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            Enum.TryParse(comboBoxIntervalUnit.SelectedValue.ToString(), out TimeUnitEnum timeUnit);

            // The value is parsed as Int16 but held as a double, so dividing seconds keeps the
            // fraction. 30 Seconde becomes 0.5 minutes, which the constructor shows again as 30
            // Seconde.
            double value = Convert.ToInt16(comboBoxIntervalValue.SelectedValue.ToString());

            DisplayAlert("", $"Temps pour le scan : {value } " + timeUnit.ToString(), "OK");

            //save value parameter
            if (timeUnit == TimeUnitEnum.Seconde)
            {
                value /= 60; //in minutes
            }
            else if (timeUnit == TimeUnitEnum.Heure)
            {
                // 2 Heure becomes 120 minutes.
                value *= 60; //in minutes
            }

            Application.Current.Properties[_intervalForScanKey] = value;
            Application.Current.SavePropertiesAsync();

            // The BLE service gets the interval in minutes, the same unit as the stored value.
            App.BleService.IntervalForScan = value;
        }

        #endregion


        #region Alerts handlers
        void OnValidateAlertRepetition(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // The repetition count is stored as chosen, with no unit conversion.
            int value = Convert.ToInt16(comboBoxAlertRepetitionValue.SelectedValue.ToString());

            Application.Current.Properties[_alertRepetitionKey] = value;
            Application.Current.SavePropertiesAsync();

            App.NotificationsService.AlertRepetition = value;
        }

        /// <summary>
        /// The alert interval is stored and applied unchanged. The constructor later shows it from
        /// NotificationsService.IntervalBetweenAlerts, not from Properties.
        /// </summary>
        void OnValidateAlertInterval(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            int value = Convert.ToInt16(comboBoxAlertIntervalValue.SelectedValue.ToString());

            Application.Current.Properties[_intervalBetweenAlertsKey] = value;
            Application.Current.SavePropertiesAsync();

            App.NotificationsService.IntervalBetweenAlerts = value;
        }
        #endregion

        #region  keep local data
        void OnValidateLocalDbInterval(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // The number of days to keep local data is stored unchanged and then applied to
            // App.Database.
            int value = Convert.ToInt16(comboBoxLocalDbIntervalValue.SelectedValue.ToString());

            Application.Current.Properties[_NbDaysLocalDataSavedKey] = value;
            Application.Current.SavePropertiesAsync();

            App.Database.NbDaysToStoreOnLocalDb = value;
        }
        #endregion
    }
}
