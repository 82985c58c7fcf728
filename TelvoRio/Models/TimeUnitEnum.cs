/*
 * Three members, Heure, Minute and Seconde, with implicit values 0, 1 and 2.
 */
namespace TelvoRio.Models
{
    public enum TimeUnitEnum
    {
        Heure,
        Minute,
        Seconde
    }
}
