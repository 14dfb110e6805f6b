using System.Globalization;

namespace WelbeVel.Common
{
    public static class UtilityFunctions
    {
        /// <summary>
        /// Groups the thousands: 12500 gives "12,500".
        /// </summary>
        public static string ConvertToMoney(int value)
        {
            return value.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whole seconds in the HUD timer's minutes:seconds:hundredths form: 65 gives "01:05:00".
        /// </summary>
        public static string FormatedToTime(long seconds)
        {
            return TimerUI.FormatedTimeString(seconds);
        }
    }
}
