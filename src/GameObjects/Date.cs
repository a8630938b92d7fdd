/*
 * Pairs a Month with a day number for the scene's calendar date, and lists the four seasons
 * starting with Summer.
 */
namespace FrogSplat.GameObjects
{
    public struct Date
    {
        public Month month;
        public int day;
    }

    public enum Month
    {
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }

    public enum Season
    {
        Summer,
        Autumn,
        Winter,
        Spring
    }
}
