/*
 * Plain data holder with no behavior: minimum, maximum and average values for temperature,
 * humidity and pressure, plus a string Heure label.
 */
namespace TelvoRio.Models
{
    public class HistoriqueHeure
    {
        public double MinTemp { get; set; }
        public double MaxTemp { get; set; }
        public double AvgTemp { get; set; }
        public double MinHumidity { get; set; }
        public double MaxHumidity { get; set; }
        public double AvgHumidity { get; set; }
        public double MinPressure { get; set; }
        public double MaxPressure { get; set; }
        public double AvgPressure { get; set; }
        public string Heure { get; set; }
    }
}
