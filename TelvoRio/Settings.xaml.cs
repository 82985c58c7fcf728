/*
 * A settings page for one BLE device. Each time the page appears, it copies the device's name, its
 * temperature, humidity and pressure thresholds, its notification flags and its data-saving
 * interval into entries, range sliders, switches and combo boxes. After that, each user edit is
 * written back onto the same device object, which is then saved with App.Database.UpdateBleDevice.
 * A flag raised while the controls are filled keeps the slider handlers from saving. The interval
 * is stored in minutes but is shown in seconds, minutes or hours.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfRangeSlider.XForms;
using TelvoRio.Models;
using Syncfusion.XForms.ComboBox;
using TelvoRio.ModelViews;


namespace TelvoRio
  {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ContentPage
      {
        /// <summary>
        /// True only while OnAppearing assigns slider ranges, so RangeChanging events raised by
        /// those assignments do not write back to the device.
        /// </summary>
        bool initialising = false;
        BleDevice device;

        public Settings(BleDevice device)
          {
            InitializeComponent();
            this.device = device;

          }

        protected override void OnAppearing()
          {
            base.OnAppearing();
            // Raised before any control is filled so that programmatic slider changes are ignored
            // by the slider handlers.
            initialising = true;

            NameEntry.Text = device.Name;
            // Thresholds are shown truncated to whole numbers, so a stored 21.7 appears as "21"
            // while the slider keeps 21.7.
            minimT.Text = ((int)device.Mintemp).ToString();
            maximT.Text = ((int)device.MaxTemp).ToString();
            minimH.Text = ((int)device.MinHumidity).ToString();
            maximH.Text = ((int)device.MaxHumidity).ToString();
            minimA.Text = ((int)device.MinPressure).ToString();
            maximA.Text = ((int)device.MaxPressure).ToString();
            Slide_Temp.RangeStart = device.Mintemp;
            Slide_Temp.RangeEnd = device.MaxTemp;
            Slide_Hum.RangeStart = device.MinHumidity;
            Slide_Hum.RangeEnd = device.MaxHumidity;
            Slide_Pressure.RangeStart = device.MinPressure;
            Slide_Pressure.RangeEnd = device.MaxPressure;

            tempy_switch.IsToggled = device.NotifTemperature;
            humy_switch.IsToggled = device.NotifHumidity;
            air_switch.IsToggled = device.NotifyPressure;

            initialising = false;

            // The interval combo's binding context is first built for minutes and is rebuilt for
            // the chosen unit by OnUnitIntervalSelected.
            IntervalSavingDataSettings.BindingContext = new TimeModalView(TimeUnitEnum.Minute);

            TimeUnitEnum unit;

            // Picks a display unit from the stored minutes: 90 becomes 1.5 hours, 0.5 becomes 30
            // seconds, and any value from 1 to 60 inclusive stays in minutes.
            double interval = device.IntervalMinToSaveData;
            if (interval > 60)
              {
                interval /= 60;
                unit = TimeUnitEnum.Heure;
              }
            else if (interval < 1)
              {
                unit = TimeUnitEnum.Seconde;
                interval *= 60;
              }
            else
              {
                unit = TimeUnitEnum.Minute;
              }

            // The unit is selected before the value, and the value is matched as text, e.g. "1.5"
            // or "30".
            comboBoxIntervalUnit.SelectedValue = unit;
            comboBoxIntervalValue.SelectedValue = interval.ToString();


          }

        void air_switch_Toggled(object sender, ToggledEventArgs e)
          {
            if (air_switch.IsToggled)
              {
                air.Text = "ON";
              }
            else
              {
                air.Text = "OFF";
              }
            // Each switch saves the device at once, with no separate save step.
            device.NotifyPressure = air_switch.IsToggled;
            App.Database.UpdateBleDevice(device);
          }

        void humy_switch_Toggled(object sender, ToggledEventArgs e)
          {
            if (humy_switch.IsToggled)
              {
                humy.Text = "ON";
              }
            else
              {
                humy.Text = "OFF";
              }
            device.NotifHumidity = humy_switch.IsToggled;
            App.Database.UpdateBleDevice(device);
          }

        void tempy_switch_Toggled(object sender, ToggledEventArgs e)
          {
            if (tempy_switch.IsToggled)
              {
                tempy.Text = "ON";
              }
            else
              {
                tempy.Text = "OFF";
              }
            device.NotifTemperature = tempy_switch.IsToggled;
            App.Database.UpdateBleDevice(device);
          }


        protected override void OnDisappearing()
          {
            base.OnDisappearing();
          }

        void NameEntry_Completed(object sender, EventArgs e)
          {
            // The name is saved only when the entry is completed, not on each keystroke.
            device.Name = NameEntry.Text;
            App.Database.UpdateBleDevice(device);
          }

        void Slide_Temp_RangeChanging(object sender, RangeEventArgs e)
          {
            if (!initialising)
            {
              // Both ends are written and saved on every RangeChanging event, so dragging saves
              // many times.
              Double minTemp = e.Start;
              minimT.Text = ((int)minTemp).ToString();
              device.Mintemp = minTemp;
              Double maxTemp = e.End;
              maximT.Text = ((int)maxTemp).ToString();
              device.MaxTemp = maxTemp;
              App.Database.UpdateBleDevice(device);
            }
          }

        void Slide_Hum_RangeChanging(object sender, RangeEventArgs e)
          {
            if (!initialising)
            {
              Double minHum = e.Start;
              Double maxHum = e.End;
              minimH.Text = ((int)minHum).ToString();
              maximH.Text = ((int)maxHum).ToString();
              device.MinHumidity = minHum;
              device.MaxHumidity = maxHum;
              App.Database.UpdateBleDevice(device);
            }
          }

        void Slide_Pressure_RangeChanging(object sender, RangeEventArgs e)
          {
            if (!initialising)
            {
              Double minPress = e.Start;
              Double maxPress = e.End;
              minimA.Text = ((int)minPress).ToString();
              maximA.Text = ((int)maxPress).ToString();
              device.MinPressure = minPress;
              device.MaxPressure = maxPress;
              App.Database.UpdateBleDevice(device);
            }
          }

        void Slide_RSSI_RangeChanging(object sender, RangeEventArgs e)
    {
            
    }

        void OnUnitIntervalSelected(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
          {
            // The TryParse result is not checked; if parsing fails, unit keeps the default value
            // of TimeUnitEnum.
            Enum.TryParse(comboBoxIntervalUnit.SelectedValue.ToString(), out TimeUnitEnum unit);

            // Rebuilding the binding context gives the value combo the choices for the newly
            // selected unit.
            IntervalSavingDataSettings.BindingContext = new TimeModalView(unit);
          }

        void OnValidateInterval(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
          {
            Enum.TryParse(comboBoxIntervalUnit.SelectedValue.ToString(), out TimeUnitEnum unit);

            // The selected text is parsed as a 16-bit integer and then converted back to minutes:
            // 30 seconds becomes 0.5 and 2 hours becomes 120.
            double interval = Convert.ToInt16(comboBoxIntervalValue.SelectedValue.ToString());
            if (unit == TimeUnitEnum.Seconde) interval /= 60;
            else if (unit == TimeUnitEnum.Heure) interval *= 60;

            device.IntervalMinToSaveData = interval;
            App.Database.UpdateBleDevice(device);
          }

      }
  }
