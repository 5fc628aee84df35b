/*
 * Record for the gateway's filter web log. It extends AstaroSecurityCombinedWebSchema with status
 * code, cached value, profile, filter action, elapsed time, request and error. Each property
 * stores and returns its field with no checks.
 */
using System;

using SyviNia.Library;
using SyviNia.Common;



namespace SyviNia.Loader.Formats.Schemas
{
    [DisplayName("Astaro Security Gateway - Filter")]
    public class AstaroSecurityFilterSchema : AstaroSecurityCombinedWebSchema, IAstaroSecuritySchema
    {
        long statuscode;
        /// <summary>
        /// Kept as a long, so any number the parser supplies is retained, not just 0 or 1.
        /// </summary>
        long cached;
        string profile;
        string filteraction;
        TimeSpan time;
        string request;
        string error;

        #region Properties

        public long Statuscode
        {
            get { return statuscode; }
            set { statuscode = value; }
        }

       public long Cached
        {
            get { return cached; }
           set { cached = value; }
        }

        [Normalised, Basic]
        public string Profile
        {
            get { return profile; }
            set
            {
                profile = value;
            }
        }

        [Normalised, Basic]
        public string Filteraction
        {
            get { return filteraction; }
            set { filteraction = value; }
        }

        /// <summary>
        /// Shown under the display name Duration and the only Summable member here.
        /// </summary>
        [Summable, Basic, DisplayName("Duration")]
        public TimeSpan Time
        {
            get { return time; }
            set { time = value; }
        }

        [Normalised, Basic]
        public string Request
        {
            get { return request; }
            set { request = value; }
        }

        [Normalised, Basic]
        public string Error
        {
            get { return error; }
            set { error = value; }
        }
        #endregion
    
    }

    
}
