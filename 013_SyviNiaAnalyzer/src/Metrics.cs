/*
 * Formats data sizes and durations for display in the units chosen by the DisplayUnitsDataSize and
 * DisplayUnitsTime options.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Analyzer
{
    public sealed class Metrics
    {
        private Metrics()
        {
        }

        public static string ToSize(long value)
        {
            return Sizing.ToSize(value, (Sizing.SizeUnits)Analyzer.Options.GetInt32("DisplayUnitsDataSize"));
        }

        /// <summary>
        /// Options 0 to 3 give a current-culture total in milliseconds, seconds, minutes or hours.
        /// Values without a case fall through to TimeSpan.ToString().
        /// </summary>
        public static string ToTime(TimeSpan value)
        {
            string result = null;

            switch (Analyzer.Options.GetInt32("DisplayUnitsTime"))
            {
                case 0:
                    return value.TotalMilliseconds.ToString("n0");
                case 1:
                    return value.TotalSeconds.ToString("n2");
                case 2:
                    return value.TotalMinutes.ToString("n2");
                case 3:
                    return value.TotalHours.ToString("n2");
                // Drops the fractional seconds, so "01:02:03.4500000" becomes "01:02:03". A day
                // prefix such as "1.02:03:04" has its dot before the last colon, so it is left
                // alone.
                case 4:
                    result = value.ToString();

                    if (result.LastIndexOf('.') > result.LastIndexOf(':'))
                    {
                        result = result.Substring(0, result.LastIndexOf('.'));
                    }

                    return result;
                // Keeps the fraction but strips its trailing zeros, so "01:02:03.4500000" becomes
                // "01:02:03.45".
                case 5:
                    result = value.ToString();

                    if (result.LastIndexOf('.') > result.LastIndexOf(':'))
                    {
                        int i = result.Length - 1;

                        while (result[i] == '0')
                        {
                            --i;
                        }

                        result = result.Substring(0, i + 1);
                    }

                    return result;
            }

            return value.ToString();
        }
    }
}
