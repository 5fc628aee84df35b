/*
 * Supplies the functions that filter expressions call by name, together with the rules that decide
 * which host a web request is attributed to. GetFunction looks methods up among this class's
 * public static members, ignoring case, so overloads such as Round or StrArray are chosen by the
 * compiled argument types. All state is static: the domain-substitution and junk-URL managers load
 * when DomainFile and JunkFile are set, and the alias and profile resolvers are set through
 * properties. The SiteClean overloads combine the private checkers, CleanUpDomain and the referrer
 * helpers into one decision.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using SyviNia.Controls;
using SyviNia.Library;
using System.Reflection;

namespace SyviNia.Common
{
    public class FilterUtils
    {
        /// <summary>
        /// Number of distinct values each date part can take, looked up by GetDomain without regard
        /// to case.
        /// </summary>
        static Hashtable domains;
        static Organization organization;
        static DomainSubstituteManager DomainMan;
        static string domainFile;
        static JunkUrlManager Junker;
        static string junkFile;

        /// <summary>
        /// Category names that mark a request as advertising or delivery infrastructure rather than
        /// a page; they are matched exactly and case-sensitively.
        /// </summary>
        static readonly string[] CategoryData = new[] {
                                                          "Advertising", "Advertisement", "Advertisements", "Advertisements & Pop-Ups", "advertisements-popups", "CDN",
                                                          "CDNs", "Content Delivery Networks", "Content Delivery Network", "content-server", "Content Server", "Content Servers",
                                                          "Edge Content Servers/Infrastructure", "Infrastructure and Content Delivery Networks", "Marketing Service", "Marketing Services",
                                                          "web-advertisements", "Web Ads", "Web Ads/Analytics", "Web Advertisements"
                                                      };
        /// <summary>
        /// Advertising names only: a subset of CategoryData without the CDN and content-server
        /// entries.
        /// </summary>
        static readonly string[] AdvertisingData = new[] {
                                                             "Advertising", "Advertisement", "Advertisements", "Advertisements & Pop-Ups", "advertisements-popups",
                                                             "Marketing Service", "Marketing Services", "web-advertisements", "Web Ads", "Web Ads/Analytics", "Web Advertisements"
                                                         };
        /// <summary>
        /// Extensions treated as page requests; the empty entry stands for a resource without an
        /// extension.
        /// </summary>
        static readonly string[] Extensions = new[] {
                                                        "", ".asp", ".aspx", ".cfm", ".chtml", ".dhtml", ".fhtml", ".htm", ".html", ".html-ssi",
                                                        ".jhtml", ".jsp", ".mhtml", ".mspx", ".php", ".php3", ".php4", ".phtml", ".shtm", ".shtml"
                                                    };
        /// <summary>
        /// Caches the DnsUtilities.GetDomain result per host and is guarded by its own lock;
        /// nothing here removes an entry.
        /// </summary>
        static Dictionary<string, string> domainCache = new Dictionary<string, string>();
        /// <summary>
        /// Characters that end an extension, such as query and parameter separators.
        /// </summary>
        static readonly char[] ExtensionCutoffChars = new[] { '?', '&', ';', '=', '%' };
        static AliasResolver resolver;
        /// <summary>
        /// Defaults to NullProfiler, so Profile returns a value even before a resolver is set.
        /// </summary>
        private static IProfileResolver profileResolver = new NullProfiler();

        /// <summary>
        /// Answers every URL with the same fixed text, which matches no category list, so ad checks
        /// on a profile result return false.
        /// </summary>
        class NullProfiler : IProfileResolver
        {
            public string Resolve(string value)
            {
                return "NullProfiler";
            }
        }

        private FilterUtils()
        {
        }

        public static Organization Organization
        {
            get { return FilterUtils.organization; }
            set { FilterUtils.organization = value; }
        }

        static FilterUtils()
        {
            domains = new Hashtable(StringComparer.OrdinalIgnoreCase);
            domains.Add("Month", 12);
            domains.Add("DayOfMonth", 31);
            domains.Add("DayOfWeek", 7);
            domains.Add("DayOfYear", 366);
            domains.Add("WeekOfYear", 53);
            domains.Add("Hour", 24);
            domains.Add("MinuteOfDay", 1440);
            domains.Add("MinuteOfHour", 60);
        }

        /// <summary>
        /// The default reflection binder picks the overload for the given argument types. A null
        /// result means no public static method fits, which the compiler reports as an unknown
        /// function.
        /// </summary>
        public static MethodInfo GetFunction(string name, Type[] paramTypes)
        {
            return typeof(FilterUtils).GetMethod(name, BindingFlags.Static | BindingFlags.IgnoreCase | BindingFlags.Public, null, paramTypes, null);
        }

        /// <summary>
        /// Example: [a, b] builds ", a, b", and Substring(2) drops the leading separator to give
        /// "a, b".
        /// </summary>
        public static string CombineArray(string[] value)
        {
            if (value.Length == 0)
                return String.Empty;

            string res = String.Empty;
            foreach (string i in value)
                res += ", " + i;
            return res.Substring(2);
        }

        public static string Blank()
        {
            return String.Empty;
        }

        /// <summary>
        /// GetDomain("hour") returns 24; an unknown name returns -1.
        /// </summary>
        public static int GetDomain(string name)
        {
            object res = domains[name];
            if (res != null)
                return (int)res;
            return -1;
        }

        public static string DomainFile
        {
            get { return FilterUtils.domainFile; }
            // Setting a path reloads the substitution manager. A missing file or a load failure
            // leaves it null, and CleanUpDomain then returns hosts unchanged.
            set
            {
                FilterUtils.domainFile = value;
                FilterUtils.DomainMan = null;

                try
                {
                    if (File.Exists(FilterUtils.domainFile))
                        FilterUtils.DomainMan = new DomainSubstituteManager(FilterUtils.domainFile);
                }
                catch (Exception)
                {
                    FilterUtils.DomainMan = null;
                }
            }
        }

        public static string CleanUpDomain(string domain)
        {
            if (FilterUtils.DomainMan == null)
                return domain;

            return FilterUtils.DomainMan.Lookup.Lookup(domain);
        }

        public static string JunkFile
        {
            get { return FilterUtils.junkFile; }
            // Follows the same reload rules as DomainFile; without a manager, IsJunk reports false
            // for every URL.
            set
            {
                FilterUtils.junkFile = value;
                FilterUtils.Junker = null;

                try
                {
                    if (File.Exists(FilterUtils.junkFile))
                        FilterUtils.Junker = new JunkUrlManager(FilterUtils.junkFile);
                }
                catch (Exception)
                {
                    FilterUtils.Junker = null;
                }
            }
        }

        public static bool IsJunk(string url)
        {
            if (FilterUtils.Junker == null)
                return false;

            return FilterUtils.Junker.IsJunk(url);
        }

        /// <summary>
        /// A string status passes if it contains "200", equals "ALLOWED", or contains "Allow"
        /// without being exactly "Denied". Any other object is converted to a long, so a boxed int
        /// or long both work.
        /// </summary>
        private static bool StatusCheck(object status)
        {
            // A null status is not a string, so it reaches Convert.ToInt64, which returns 0 for
            // null, and the check fails; a non-numeric object throws.
            if (status is string)
            {
                string stat = (string)status;
                if (!String.IsNullOrEmpty(stat) && ((stat.Contains("200") || stat == "ALLOWED") || (stat != "Denied" && stat.Contains("Allow"))))
                    return true;
                return false;
            }

            // Converting rather than unboxing accepts any numeric type, such as a boxed int.
            return Convert.ToInt64(status) == 200;
        }

        /// <summary>
        /// True when the category, or any element of a string[] category, exactly equals a
        /// CategoryData entry. Any other non-null object fails the string cast with
        /// InvalidCastException.
        /// </summary>
        private static bool CategoryChecker(object category)
        {
            if (category is string[])
                return CategoryChecker((string[])category);
            string cat = (string)category;
            if (String.IsNullOrEmpty(cat))
                return false;
            foreach (string test in CategoryData)
                if (cat == test)
                    return true;
            return false;
        }

        private static bool CategoryChecker(string[] category)
        {
            // Empty strings in the array are skipped, and a null or empty array does not count as
            // infrastructure.
            if (category == null || category.Length == 0)
                return false;
            foreach (string curCat in category)
                if (curCat != String.Empty)
                    foreach (string test in CategoryData)
                        if (test == curCat)
                            return true;
            return false;
        }

        /// <summary>
        /// Uses the same matching as CategoryChecker, but against AdvertisingData only.
        /// </summary>
        private static bool AdChecker(object category)
        {
            if (category is string[])
                return AdChecker((string[])category);
            string cat = (string)category;
            if (String.IsNullOrEmpty(cat))
                return false;
            foreach (string test in AdvertisingData)
                if (cat == test)
                    return true;
            return false;
        }

        private static bool AdChecker(string[] category)
        {
            if (category == null || category.Length == 0)
                return false;
            foreach (string curCat in category)
                if (curCat != String.Empty)
                    foreach (string test in AdvertisingData)
                        if (test == curCat)
                            return true;

            return false;
        }

        /// <summary>
        /// True when the resource looks like a page, that is, it has no extension or one listed in
        /// Extensions. Example: /a/b.php passes and /a/logo.png does not.
        /// </summary>
        private static bool SiteExtensionChecker(string resource)
        {
            string ext = Extension(resource);
            if (String.IsNullOrEmpty(ext))
                return true;
            foreach (string test in Extensions)
                if (ext == test)
                    return true;
            return false;
        }

        /// <summary>
        /// Any value containing html passes, which includes text/html.
        /// </summary>
        private static bool MimeChecker(string val)
        {
            if (val.Contains("text/html") || val.Contains("html"))
                return true;
            return false;
        }

        /// <summary>
        /// A WebAddress referrer is judged by its base URI, and a string referrer as it is.
        /// </summary>
        private static bool ReferrerIsJunk(object referrer)
        {
            if (referrer is WebAddress)
                return IsJunk(((WebAddress)referrer).GetBaseUri());
            return IsJunk((string)referrer);
        }

        /// <summary>
        /// A referrer counts as blank when its host or text is empty, "invalid" or a dash.
        /// </summary>
        private static bool ReferrerIsBlank(object referrer)
        {
            if (referrer is WebAddress)
                return String.IsNullOrEmpty(((WebAddress)referrer).Host) || ((WebAddress)referrer).Host == "invalid" || ((WebAddress)referrer).Host == "-";
            return String.IsNullOrEmpty((string)referrer) || (string)referrer == "invalid" || (string)referrer == "-";
        }

        private static string ReferrerClean(object referrer)
        {
            if (referrer is WebAddress)
                return CleanUpDomain(((WebAddress)referrer).Host);
            return CleanUpDomain((string)referrer);
        }

        //**backloaded from old function use.  Allows us to parse out if we have a webaddress or string that is going to be replaced, and a millionth other
        //**generic data types to handle the "const" data type
        public static string SiteClean(object data)
        {
            // Returns the substituted host for a WebAddress or string. It returns a dash when the
            // data is neither, when the site's profile is an advertising category, or when the
            // site is junk. For a WebAddress, the profile and junk tests use the base URI while
            // the result uses the host.
            if (!(data is WebAddress) && !(data is string))
                return "-";
            string host = "-";
            if(data is WebAddress)
            {
                if (FilterUtils.AdChecker(FilterUtils.Profile(((WebAddress)data).GetBaseUri())) == true) return "-";
                if( FilterUtils.IsJunk( ((WebAddress)data).GetBaseUri()) ) return "-";
                host = ((WebAddress)data).Host;
            }else
            {
                host = (string)data;
                if (FilterUtils.AdChecker(FilterUtils.Profile(host)) == true) return "-";
                if (FilterUtils.IsJunk(host)) return "-";
            }
            return FilterUtils.CleanUpDomain(host);
        }

        /// <summary>
        /// Same as the one-argument form, but the caller supplies the category instead of a profile
        /// lookup, and the ad test runs before the data is examined.
        /// </summary>
        public static string SiteClean(object data, object category)
        {
            if (!(data is WebAddress) && !(data is string))
                return "-";
            if (FilterUtils.AdChecker(category)) return "-";
            string host = "-";
            if (data is WebAddress)
            {
                if (FilterUtils.IsJunk(((WebAddress)data).GetBaseUri())) return "-";
                host = ((WebAddress)data).Host;
            }
            else
            {
                host = (string)data;
                if (FilterUtils.IsJunk(host)) return "-";
            }
            return FilterUtils.CleanUpDomain(host);
        }

        /// <summary>
        /// Attributes a request to a host. A page-like resource that is neither infrastructure nor
        /// junk keeps its own domain; otherwise the referrer decides. A junk referrer gives a dash.
        /// A blank referrer gives the site's domain unless the site is junk or advertising. Any
        /// other referrer gives the referrer's domain. An int or long switcher is taken as a status
        /// code, and the category then comes from Profile through the four-argument form.
        /// </summary>
        public static string SiteClean(WebAddress site, object switcher, WebAddress referrer)
        {
            if (switcher is int || switcher is long)
                return SiteClean(site, switcher, Profile(site.GetBaseUri()), referrer);
            bool junkSite = FilterUtils.IsJunk(site.GetBaseUri());
            bool junkReferrer = ReferrerIsJunk(referrer);

            if (SiteExtensionChecker(site.Resource) && !CategoryChecker(switcher) && !junkSite)
                return CleanUpDomain(site.Host);
            if (junkReferrer)
                return "-";
            if (ReferrerIsBlank(referrer))
            {
                if (junkSite || AdChecker(switcher))
                    return "-";
                return CleanUpDomain(site.Host);
            }
            return ReferrerClean(referrer);
        }

        /// <summary>
        /// Same decision with a separate status code; a status failing StatusCheck also sends the
        /// request down the referrer path. Example: a status of 304 as a long is not 200, so even a
        /// page-like resource falls back to the referrer.
        /// </summary>
        public static string SiteClean(WebAddress site, object statusCodeField, object categoryField, WebAddress referrer)
        {
            bool junkSite = FilterUtils.IsJunk(site.GetBaseUri());
            bool junkReferrer = ReferrerIsJunk(referrer);

            if (SiteExtensionChecker(site.Resource) && StatusCheck(statusCodeField) && !CategoryChecker(categoryField) && !junkSite)
                return CleanUpDomain(site.Host);
            if (junkReferrer)
                return "-";
            if (ReferrerIsBlank(referrer))
            {
                if (junkSite || AdChecker(categoryField))
                    return "-";
                return CleanUpDomain(site.Host);
            }
            return ReferrerClean(referrer);
        }

        /// <summary>
        /// With CategoryMissing true (the default), the switcher is passed on as the status code,
        /// and the category comes from Profile through the overload with a status field. Otherwise
        /// the MIME test replaces the extension test and the switcher is the category.
        /// </summary>
        public static string SiteClean(WebAddress site, string mimeField, object switcher, WebAddress referrer, bool CategoryMissing = true)
        {
            if (CategoryMissing)
                return SiteClean(site, mimeField, switcher, Profile(site.GetBaseUri()), referrer);
            bool junkSite = FilterUtils.IsJunk(site.GetBaseUri());
            bool junkReferrer = ReferrerIsJunk(referrer);

            if (MimeChecker(mimeField) && !CategoryChecker(switcher) && !junkSite)
                return CleanUpDomain(site.Host);
            if (junkReferrer)
                return "-";
            if (ReferrerIsBlank(referrer))
            {
                if (junkSite || AdChecker(switcher))
                    return "-";
                return CleanUpDomain(site.Host);
            }
            return ReferrerClean(referrer);
        }

        /// <summary>
        /// MIME-based variant with separate status and category fields.
        /// </summary>
        public static string SiteClean(WebAddress site, string mimeField, object statusCodeField, object categoryField, WebAddress referrer)
        {
            bool junkSite = FilterUtils.IsJunk(site.GetBaseUri());
            bool junkReferrer = ReferrerIsJunk(referrer);

            if (MimeChecker(mimeField) && StatusCheck(statusCodeField) && !CategoryChecker(categoryField) && !junkSite)
                return CleanUpDomain(site.Host);
            if (junkReferrer)
                return "-";
            if (ReferrerIsBlank(referrer))
            {
                if (junkSite || AdChecker(categoryField))
                    return "-";
                return CleanUpDomain(site.Host);
            }
            return ReferrerClean(referrer);
        }

        /// <summary>
        /// mimeExists selects the MIME test or the extension test. Both category fields must be
        /// non-infrastructure for the site to keep its own domain, but only the first is used in
        /// the ad test for a blank referrer.
        /// </summary>
        public static string SiteClean(WebAddress site, string mimeField, object statusCodeField, object categoryField, object categoryField2, WebAddress referrer, bool mimeExists)
        {
            bool junkSite = FilterUtils.IsJunk(site.GetBaseUri());
            bool junkReferrer = ReferrerIsJunk(referrer);

            if ((mimeExists ? MimeChecker(mimeField) : SiteExtensionChecker(site.Resource)) && StatusCheck(statusCodeField) && !CategoryChecker(categoryField) && !CategoryChecker(categoryField2) && !junkSite)
                return CleanUpDomain(site.Host);
            if (junkReferrer)
                return "-";
            if (ReferrerIsBlank(referrer))
            {
                if (junkSite || AdChecker(categoryField))
                    return "-";
                return CleanUpDomain(site.Host);
            }
            return ReferrerClean(referrer);
        }

        public static object Select(object value)
        {
            return value;
        }

        public static string ToString(object value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Puts a backslash before each slash. Text without a slash, or text that already contains
        /// an escaped one, is returned unchanged. Example: a/b becomes a\/b.
        /// </summary>
        public static string EscapeForwardSlash(string value)
        {
            if (!value.Contains("/"))
                return value;
            if (value.Contains("\\/"))
                return value;
            return value.Replace("/", "\\/");
        }

        /// <summary>
        /// Returns the manager of the user found by user name, or an empty string when the user or
        /// the manager is missing.
        /// </summary>
        public static string GenerateImmediateManager(string value)
        {
            Organization.Person person = Organization.ByUserName(value);
            if (person != null && person.Manager != null && person.Manager != "")
                return person.Manager;
            return "";
        }

        /// <summary>
        /// Walks up the chain from the user's manager, looking each manager up by unique id. It
        /// stops when a lookup returns null or a manager repeats, which ends a cycle. Example: A
        /// reports to B, B to C and C to B gives [B, C].
        /// </summary>
        public static string[] GenerateAllManagers(string value)
        {
            Organization.Person person = Organization.ByUserName(value);
            var result = new List<string>();
            while (person != null)
            {
                if (person.Manager != null && person.Manager != "")
                {
                    if (result.Contains(person.Manager))
                        break;
                    result.Add(person.Manager);
                }
                person = organization.ByUnique(person.Manager);
            }
            return result.ToArray();
        }

        /// <summary>
        /// FilterCompiler emits iif inline by name instead of calling these methods.
        /// </summary>
        public static object Iif(bool condition, object trueValue, object falseValue)
        {
            return condition ? trueValue : falseValue;
        }

        public static string Iif(bool condition, string trueValue, string falseValue)
        {
            return condition ? trueValue : falseValue;
        }

        /// <summary>
        /// Without a resolver, a DateTime becomes its short date string in the current culture and
        /// any other value its ToString; with one, the resolver's result is cast to string.
        /// </summary>
        public static string Alias(string alias, object value)
        {
            if (FilterUtils.resolver == null)
            {
                if (value is DateTime) //hack to make dates show in reports
                {
                    DateTime dt = (DateTime)value;
                    dt = dt.Date;
                    return dt.ToShortDateString();
                }
                return value.ToString();
            }
            return (string)FilterUtils.resolver.Resolve(alias, value);

        }

        /// <summary>
        /// Array form: each value is converted as in the single form, and duplicates are dropped in
        /// first-seen order.
        /// </summary>
        public static string[] Alias(string alias, object[] values)
        {
            if (resolver == null)
            {
                var list = new List<string>();
                foreach (object value in values)
                {
                    string item;
                    if (value is DateTime) //hack to make dates show in reports
                    {
                        DateTime dt = (DateTime)value;
                        dt = dt.Date;
                        item = dt.ToShortDateString();
                    }
                    else
                    {
                        item = value.ToString();
                    }

                    if (!list.Contains(item))
                        list.Add(item);
                }
                return list.ToArray();
            }
            else
            {
                var list = new List<string>();
                foreach (object value in values)
                {
                    var item = (string)FilterUtils.resolver.Resolve(alias, value);
                    if (!list.Contains(item))
                        list.Add(item);
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// Throws when no resolver is set instead of returning a count.
        /// </summary>
        public static long GetAliasCount(string alias)
        {
            if (resolver != null)
                return resolver.GetAliasCount(alias);
            throw new InvalidOperationException("The Alias collection was not loaded into this task. Unable to complete the Alias count command for \"" + alias + "\".");
        }

        /// <summary>
        /// Returns null only when ProfileResolver has been set to null.
        /// </summary>
        public static string Profile(string url)
        {
            if (profileResolver != null)
                return profileResolver.Resolve(url);
            return null;
        }
        

        public static int Length(string value)
        {
            return value.Length;
        }

        public static DateTime Date(DateTime value)
        {
            return value.Date;
        }

        public static int Year(DateTime value)
        {
            return value.Year;
        }

        public static int Month(DateTime value)
        {
            return value.Month;
        }

        public static int DayOfMonth(DateTime value)
        {
            return value.Day;
        }

        public static int DayOfWeek(DateTime value)
        {
            return (int)value.DayOfWeek;
        }

        public static int DayOfYear(DateTime value)
        {
            return value.DayOfYear;
        }

        /// <summary>
        /// Uses the current culture's calendar and first day of week with the FirstDay rule, so the
        /// week containing 1 January is week 1 and results can differ between cultures.
        /// </summary>
        public static int WeekOfYear(DateTime value)
        {
            return System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(value, System.Globalization.CalendarWeekRule.FirstDay, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
        }

        /// <summary>
        /// Counts whole years since DateTime.MinValue, which falls in year 1; the Total functions
        /// below count from that origin. Example: a date in year 2 gives 1.
        /// </summary>
        public static int TotalYears(DateTime value)
        {
            return value.Year - 1;
        }

        /// <summary>
        /// Example: March of year 2 gives 1 * 12 + 2 = 14 months.
        /// </summary>
        public static int TotalMonths(DateTime value)
        {
            return FilterUtils.TotalYears(value) * 12 + (value.Month - 1);
        }

        /// <summary>
        /// Whole days since 1 January of year 1; the cast truncates toward zero.
        /// </summary>
        public static int TotalDays(DateTime value)
        {
            return (int)(value - System.DateTime.MinValue).TotalDays;
        }

        /// <summary>
        /// Integer division, so days 0 to 6 fall in week 0.
        /// </summary>
        public static int TotalWeeks(DateTime value)
        {
            return FilterUtils.TotalDays(value) / 7;
        }

        public static int TotalHours(DateTime value)
        {
            return (int)(value - System.DateTime.MinValue).TotalHours;
        }

        public static long TotalMinutes(DateTime value)
        {
            return (int)(value - System.DateTime.MinValue).TotalMinutes;
        }

        public static long TotalSeconds(DateTime value)
        {
            return (long)(value - System.DateTime.MinValue).TotalSeconds;
        }

        public static TimeSpan Time(DateTime value)
        {
            return value.TimeOfDay;
        }

        /// <summary>
        /// Hours component, not total hours; a span of 1 day 2 hours gives 2.
        /// </summary>
        public static int Hour(TimeSpan value)
        {
            return value.Hours;
        }

        public static int Hour(DateTime value)
        {
            return value.Hour;
        }

        /// <summary>
        /// Whole minutes of the span, which can exceed 1440 for spans longer than a day.
        /// </summary>
        public static int MinuteOfDay(TimeSpan value)
        {
            return (int)value.TotalMinutes;
        }

        public static int MinuteOfDay(DateTime value)
        {
            return (int)value.TimeOfDay.TotalMinutes;
        }

        public static int MinuteOfHour(TimeSpan value)
        {
            return value.Minutes;
        }

        public static int MinuteOfHour(DateTime value)
        {
            return value.Minute;
        }

        public static string FormatDateTime(DateTime value, string format)
        {
            return value.ToString(format);
        }

        public static DateTime Now()
        {
            return System.DateTime.Now;
        }

        /// <summary>
        /// Each part is cast to int, and the DateTime constructor throws for an invalid date such
        /// as month 13.
        /// </summary>
        public static DateTime DateTime(long year, long month, long day)
        {
            return new DateTime((int)year, (int)month, (int)day);
        }

        /// <summary>
        /// Adds years, months and days to DateTime.MinValue so that calendar lengths apply, then
        /// measures the distance back. Example: (1, 1, 0) reaches 1 February of year 2, which is
        /// 365 + 31 = 396 days.
        /// </summary>
        public static TimeSpan TimeSpan(long year, long month, long day)
        {
            DateTime curTime = System.DateTime.MinValue;
            curTime = curTime.AddYears((int)year);
            curTime = curTime.AddMonths((int)month);
            curTime = curTime.AddDays((int)day);
            return curTime.Subtract(System.DateTime.MinValue);
        }

        /// <summary>
        /// Sums the parts in ticks, so a part beyond its usual range carries over. Example: (0, 25,
        /// 0, 0) is 1 day 1 hour.
        /// </summary>
        public static TimeSpan TimeSpan(long days, long hours, long minutes, long seconds)
        {
            return new TimeSpan(
                days * System.TimeSpan.TicksPerDay +
                hours * System.TimeSpan.TicksPerHour +
                minutes * System.TimeSpan.TicksPerMinute +
                seconds * System.TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Truncates toward zero to a multiple of precision. Example: Round(17, 5) is 17 - 2 = 15,
        /// and Round(-17, 5) is -17 - (-2) = -15, because the remainder keeps the dividend's sign.
        /// A precision of 0 returns the value unchanged instead of dividing by zero.
        /// </summary>
        public static long Round(long value, long precision)
        {
            if (precision == 0)
                return value;
            return value - (value % precision);
        }

        /// <summary>
        /// Example: 1:47 with a precision of 0:15 gives 1:45.
        /// </summary>
        public static TimeSpan Round(TimeSpan value, TimeSpan precision)
        {
            return new TimeSpan(Round(value.Ticks, precision.Ticks));
        }

        /// <summary>
        /// Rounds down on ticks since year 1. A day holds a whole number of 15-minute periods, so
        /// 10:47 with 15 minutes gives 10:45 on the same day.
        /// </summary>
        public static DateTime Round(DateTime value, TimeSpan precision)
        {
            return new DateTime(Round(value.Ticks, precision.Ticks));
        }

        public static string TopLevelDomain(string host)
        {
            return DnsUtilities.TopLevelDomain(host);
        }

        /// <summary>
        /// A null host gives an empty string; other results are computed once per host and cached.
        /// </summary>
        public static string Domain(string host)
        {
            if (host == null)
                return String.Empty;
            string ret;
            lock (domainCache)
                if (!domainCache.TryGetValue(host, out ret))
                    ret = domainCache[host] = DnsUtilities.GetDomain(host);
            return ret;
        }

        /// <summary>
        /// Everything after the first @, or an empty string when there is none.
        /// </summary>
        public static string EmailDomain(string email)
        {
            int i = email.IndexOf('@');
            if (i != -1)
                return email.Substring(i + 1);
            return "";
        }

        /// <summary>
        /// Returns the last extension of the page in a URL path, dot included, or an empty string.
        /// The path is URL-decoded twice and loses its quotes and query, and the page must follow a
        /// slash and contain a dot. Example: /dir/page.aspx?x=1 gives .aspx, and /f/archive.tar.gz
        /// gives .gz. A path without a slash gives an empty string, as does an extension containing
        /// anything but letters, digits and dots.
        /// </summary>
        public static string Extension(string path)
        {
            if (String.IsNullOrEmpty(path))
                return "";
            if (!path.Contains("."))
                return "";
            path = HttpUtility.UrlDecode(path).Trim('"');
            // One more time in case of double encoding
            path = HttpUtility.UrlDecode(path);
            int queryStart = path.IndexOf('?');
            if (queryStart > -1)
                path = path.Substring(0, queryStart);
            // Find the start of the page
            int pageStart = path.LastIndexOf('/');
            // Exit if page not found
            if (pageStart <= -1)
                return "";
            string page = path.Substring(pageStart + 1);
            // quit if page name isn't named.
            if (!page.Contains("."))
                return "";
            // Starts at the first dot and cuts at any cutoff character, so parameters that follow
            // a dot do not count as the extension.
            page = page.Substring(page.IndexOf('.'));
            int arguments = page.IndexOfAny(ExtensionCutoffChars);
            page = arguments > -1 ? page.Substring(0, arguments) : page;
            int extension = page.LastIndexOf('.');
            page = extension > -1 ? page.Substring(extension) : "";
            for (int i = 0; i < page.Length; ++i)
                if (page[i] != '.' && !Char.IsLetterOrDigit(page[i]))
                    return "";
            return page;
        }

        public static string MD5(string value)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hashBytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));

                // Convert the byte array to hexadecimal string
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // "{0:x2}" zero-pads each byte to two hex digits, so the result is always
                    // 32 characters.
                    sb.AppendFormat("{0:x2}", hashBytes[i]);
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Computes a keyed HMAC with the algorithm HMAC.Create picks; a null key counts as an
        /// empty key. The hex string has two characters per digest byte.
        /// </summary>
        public static string MD5(string value, string key)
        {
            using (HMAC hmac = HMAC.Create())
            {
                hmac.Key = System.Text.Encoding.UTF8.GetBytes(key ?? String.Empty);
                byte[] hashBytes = hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));

                // Convert the byte array to hexadecimal string
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.AppendFormat("{0:x2}", hashBytes[i]);
                }
                return sb.ToString();
            }
        }


        public static string Concat(string value1, string value2)
        {
            return value1 + value2;
        }

        public static string CKRemote(string value)
        {
            return "-1";
        }

        public static void CKCache(string value)
        {
        }

        /// <summary>
        /// The text must be an absolute URI; otherwise the Uri constructor throws
        /// UriFormatException.
        /// </summary>
        public static string CKTrim(string value)
        {
            return CKTrim(new Uri(value));
        }

        public static string CKTrim(WebAddress value)
        {
            return CKTrim(new Uri(value.ToString()));
        }

        /// <summary>
        /// Keeps the scheme and host and drops the query. The path is rebuilt from the first three
        /// segments, which already carry their own slashes.
        /// </summary>
        public static string CKTrim(Uri value)
        {
            UriBuilder builder = new UriBuilder(value);
            builder.Query = "";
            string newPath = "";
            for(int i = 0; i < Math.Min(value.Segments.Length, 3); ++i)
                newPath += value.Segments[i];
            builder.Path = newPath;
            return builder.Uri.ToString();
        }

        public static object[] Array(object a, object b)
        {
            return new object[] { a, b };
        }

        /// <summary>
        /// Two scalars are returned as given, duplicates included.
        /// </summary>
        public static string[] StrArray(string a, string b)
        {
            return new string[] { a.ToString(), b.ToString() };
        }

        #region Variable StrArray overloads

        /// <summary>
        /// Merges without duplicates in first-seen order, comparing case-sensitively. Example: [a,
        /// b] and [b, c] give [a, b, c].
        /// </summary>
        public static string[] StrArray(string[] a, string[] b)
        {
            List<string> c = new List<string>();
            foreach (string x in a)
                if (!c.Contains(x))
                    c.Add(x);
            foreach (string x in b)
                if (!c.Contains(x))
                    c.Add(x);
            return c.ToArray();
        }

        /// <summary>
        /// The single string comes first, followed by the array's new elements.
        /// </summary>
        public static string[] StrArray(string a, string[] b)
        {
            List<string> c = new List<string>();
            c.Add(a);
            foreach (string elem in b)
                if (!c.Contains(elem))
                    c.Add(elem);
            return c.ToArray();
        }

        /// <summary>
        /// The single string b is placed first, ahead of a's elements.
        /// </summary>
        public static string[] StrArray(string[] a, string b)
        {
            List<string> c = new List<string>();
            c.Add(b);
            foreach (string elem in a)
                if (!c.Contains(elem))
                    c.Add(elem);
            return c.ToArray();
        }

        /// <summary>
        /// Three scalars are returned as given, duplicates included.
        /// </summary>
        public static string[] StrArray(string a, string b, string c)
        {
            return new string[] { a.ToString(), b.ToString(), c.ToString() };
        }

        public static string[] StrArray(string[] a, string[] b, string[] c)
        {
            List<string> d = new List<string>();
            foreach (string x in a)
                if (!d.Contains(x))
                    d.Add(x);
            foreach (string x in b)
                if (!d.Contains(x))
                    d.Add(x);
            foreach (string x in c)
                if (!d.Contains(x))
                    d.Add(x);
            return d.ToArray();
        }

        public static string[] StrArray(string[] a, string[] b, string c)
        {
            List<string> d = new List<string>();
            d.Add(c);
            foreach (string x in a)
                if (!d.Contains(x))
                    d.Add(x);
            foreach (string x in b)
                if (!d.Contains(x))
                    d.Add(x);
            return d.ToArray();
        }

        public static string[] StrArray(string[] a, string b, string c)
        {
            List<string> d = new List<string>();
            d.Add(b);
            if (!d.Contains(c))
                d.Add(c);
            foreach (string x in a)
                if (!d.Contains(x))
                    d.Add(x);
            return d.ToArray();
        }

        public static string[] StrArray(string[] a, string b, string[] c)
        {
            List<string> d = new List<string>();
            d.Add(b);
            foreach (string x in a)
                if (!d.Contains(x))
                    d.Add(x);
            foreach (string x in c)
                if (!d.Contains(x))
                    d.Add(x);
            return d.ToArray();
        }


        /// <summary>
        /// c comes first, then a if it differs, then b's new elements.
        /// </summary>
        public static string[] StrArray(string a, string[] b, string c)
        {
            List<string> d = new List<string>();
            d.Add(c);
            if (!d.Contains(a))
                d.Add(a);
            foreach (string x in b)
                if (!d.Contains(x))
                    d.Add(x);
            return d.ToArray();
        }

        /// <summary>
        /// c's elements are added before b's.
        /// </summary>
        public static string[] StrArray(string a, string[] b, string[] c)
        {
            List<string> d = new List<string>();
            d.Add(a);
            foreach (string x in c)
                if (!d.Contains(x))
                    d.Add(x);
            foreach (string x in b)
                if (!d.Contains(x))
                    d.Add(x);
            return d.ToArray();
        }


        public static string[] StrArray(string a, string b, string[] c)
        {
            List<string> d = new List<string>();
            d.Add(a);
            if (!d.Contains(b))
                d.Add(b);
            foreach (string x in c)
                if (!d.Contains(x))
                    d.Add(x);
            return d.ToArray();
        }

        #endregion

        /// <summary>
        /// Clamps instead of throwing when the range runs past the end. Example: ("hello", 2, 10)
        /// gives llo, and a start of 6 gives an empty string. A start equal to the length also
        /// gives an empty string, through Substring(start).
        /// </summary>
        public static string Substring(string value, long start, long count)
        {
            if (start > value.Length)
                return "";
            else if (value.Length < start + count)
                return value.Substring((int)start);
            return value.Substring((int)start, (int)count);
        }

        public static string Replace(string input, string search, string replace)
        {
            return input.Replace(search, replace);
        }

        /// <summary>
        /// These string helpers compare ordinally, so case matters; string.Contains is ordinal as
        /// well.
        /// </summary>
        public static bool Contains(string input, string substring)
        {
            return input.Contains(substring);
        }

        public static bool StartsWith(string input, string substring)
        {
            return input.StartsWith(substring, StringComparison.Ordinal);
        }

        public static bool EndsWith(string input, string substring)
        {
            return input.EndsWith(substring, StringComparison.Ordinal);
        }

        public static int IndexOf(string input, string substring)
        {
            return input.IndexOf(substring, StringComparison.Ordinal);
        }

        public static int IndexOf(string input, string substring, int offset)
        {
            return input.IndexOf(substring, offset, StringComparison.Ordinal);
        }

        public static string MultiAlias(string alias, string value)
        {
            return MultiAlias(alias, value, ",");
        }

        /// <summary>
        /// Splits on separator, aliases each element and joins the results with commas whatever the
        /// separator was, then removes the trailing comma. Example: a;b with separator ; gives the
        /// alias of a, a comma, and the alias of b.
        /// </summary>
        public static string MultiAlias(string alias, string value, string separator)
        {
            string[] elements = value.Split(new[] { separator }, StringSplitOptions.None);
            StringBuilder strBilder = new StringBuilder();
            for (int i = 0; i < elements.Length; ++i)
            {
                strBilder.Append( FilterUtils.Alias(alias, elements[i]) );
                strBilder.Append(",");
            }
            if (strBilder.Length > 0)
                strBilder.Length -= 1;
            
            return strBilder.ToString();
        }

        /// <summary>
        /// Backs Like on string[] fields: true when any element matches, and false for an empty
        /// array.
        /// </summary>
        public static bool RegexMatchArray(Regex regex, string[] array)
        {
            foreach (string item in array)
                if (regex.IsMatch(item))
                    return true;
            return false;
        }

        public static AliasResolver Resolver
        {
            get
            {
                return FilterUtils.resolver;
            }
            set
            {
                FilterUtils.resolver = value;
            }
        }

        /// <summary>
        /// Setting null makes Profile return null, which the ad checks treat as having no category.
        /// </summary>
        public static IProfileResolver ProfileResolver
        {
            get { return profileResolver; }
            set { profileResolver = value; }
        }


    }
}
