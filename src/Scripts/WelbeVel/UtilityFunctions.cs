/*
 * Formats money as dollars with invariant thousands separators: 5000 gives "$5,000".
 */
using System.Globalization;

namespace WelbeVel
{
    public static class UtilityFunctions
    {
        public static string ConvertToMoney(int money)
        {
            return "$" + money.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
}
