/*
 * Decides whether a device's latest reading is outside its configured limits and, at most once per
 * IntervalBetweenAlerts minutes per device, shows a local notification and plays a sound.
 * CheckAlerts builds one message from every enabled limit that was crossed and passes it to
 * Notify. Its result tells the caller whether a notification was actually shown, and it updates
 * device.LastAlert as a side effect.
 */
using TelvoRio.Models;
using Plugin.LocalNotifications;
using Plugin.SimpleAudioPlayer;
using System;

namespace TelvoRio.Services
{
    public class LocalNotificationsService
    {
        /// <summary>
        /// Number of times Notify loads and plays the sound; 0 gives a silent notification.
        /// </summary>
        public int AlertRepetition { get; set; }
        /// <summary>
        /// Minutes that must pass after a device's last notification before another one is shown.
        /// </summary>
        public double IntervalBetweenAlerts { get; set; }

        public LocalNotificationsService(int alertRepetition,double intervalBetweenAlerts)
        {
            AlertRepetition = alertRepetition;
            IntervalBetweenAlerts = intervalBetweenAlerts;
        }

        /// <summary>
        /// Temperature is compared whenever NotifTemperature is set, while humidity and pressure
        /// readings of -1, as ELAT readings carry, are skipped. Each check tests the minimum first
        /// and the maximum only if the minimum is not crossed. Messages are appended, so a reading
        /// that is both too cold and too dry yields one notification with both texts.
        /// </summary>
        public bool CheckAlerts(BleDevice device)
        {
            bool alert=false;
            bool alert2 = false;
            string text = "";
            if (device.NotifTemperature)
            {
                if (device.LastCharacteresticData.Temperature < device.Mintemp)
                {
                    alert = true;
                    text = "La température du capteur : " + device.Name + " est inférieure à la température minimale "+ device.Mintemp+"\n";
                          
                }
                else
                {
                    if (device.LastCharacteresticData.Temperature > device.MaxTemp)
                    {
                        alert = true;
                        text = "La température du capteur : " + device.Name + " a dépassé la température maximale " + device.MaxTemp + "\n";
                    }
                }
            }
            if (device.NotifHumidity)
            {
                if(device.LastCharacteresticData.Humidity != -1)
                {
                    if (device.LastCharacteresticData.Humidity < device.MinHumidity)
                    {
                        text += "L'humidité du capteur : " + device.Name + " est inférieure à l'humidité minimale " + device.MinHumidity;
                        alert = true;
                    }
                    else
                    {
                        if (device.LastCharacteresticData.Humidity > device.MaxHumidity)
                        {
                            text += "L'humidité du capteur : " + device.Name + " a dépassé l'humidité maximale  " + device.MaxHumidity;
                            alert = true;
                        }
                    }
                }
                
            }
            if (device.NotifyPressure)
            {
                if(device.LastCharacteresticData.Pressure != -1)
                {
                    if (device.LastCharacteresticData.Pressure < device.MinPressure)
                    {
                        text += "La pression du capteur : " + device.Name + " est inférieure à la pression minimale " + device.MinPressure;
                        alert = true;
                    }
                    else
                    {
                        if (device.LastCharacteresticData.Pressure > device.MaxPressure)
                        {
                            text += "La pression du capteur : " + device.Name + " a dépassé la pression maximale  " + device.MaxPressure;
                            alert = true;
                        }
                    }
                }
               
            }
            if (alert)
            {
                // DateTime.MinValue means the device was never notified, so its first breach
                // always notifies. With IntervalBetweenAlerts 10, a breach 4 minutes after the
                // last notification returns false and leaves LastAlert unchanged.
                if (device.LastAlert == DateTime.MinValue || (DateTime.Now - device.LastAlert) >= TimeSpan.FromMinutes(IntervalBetweenAlerts))
                {
                    Notify(text);
                    device.LastAlert = DateTime.Now;
                    alert2 = true;
                }
            }
            return alert2;
            
        }

        public void Notify(string message)
        {
            // Every alert is shown with the title "Alert" and the same notification id, 0.
            CrossLocalNotifications.Current.Show("Alert", message, 0);
            // Loads and plays the same file once per repetition on the shared
            // CrossSimpleAudioPlayer.Current instance; Play is not awaited, so the loop does not
            // wait for playback to finish.
            for (int i = 0; i < AlertRepetition; i++)
            {
                ISimpleAudioPlayer player = CrossSimpleAudioPlayer.Current;
                player.Load("notification_xperia.mp3");
                player.Play();
            }
        }
    }
}
