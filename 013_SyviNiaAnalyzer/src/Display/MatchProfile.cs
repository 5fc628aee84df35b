/*
 * Holds one result of a profile match run: the kind of match, an index into Analyzer.Profiles, the
 * keyword that matched, the value that was searched for and a text for display. Values come in
 * through the five-argument constructor or through the setters. Profile1Name turns the stored
 * index into the profile's name, and Clone builds a new instance from the same five values.
 */
using System.Security.Cryptography;
using SyviNia.Analyzer.Properties;

namespace SyviNia.Analyzer.Display
{
    /// <summary>
    /// Profile Analyzer Match Profile 
    /// </summary>
    public class MatchProfile
	{
        #region private members

		private ProfileMatchType matchType;
	    /// <summary>
	    /// Index into Analyzer.Profiles, where -1 stands for no profile; Profile1Name answers -1
	    /// with an empty string.
	    /// </summary>
	    private int profile1;
	    private string keyword;
	    private string searchString;
		private string description;

        #endregion

        #region constructors

        /// <summary>
        /// Construct a default profile
        /// </summary>
        public MatchProfile()
        {
        }

		/// <summary>
		/// Construct the profile
		/// </summary>
		/// <param name="matchType"></param>
		/// <param name="profile1"></param>
		/// <param name="keyword1"></param>
		/// <param name="searchString"></param>
		/// <param name="description"></param>
		public MatchProfile(ProfileMatchType matchType, int profile1, string keyword1, string searchString, string description)
        {
			this.matchType = matchType;
            this.profile1 = profile1;
            this.keyword = keyword1;
            this.searchString = searchString;
            this.description = description;
        }

        
        #endregion

        public ProfileMatchType MatchType
        {
            get { return matchType; }
            set { matchType = value;  }
        }

        public int Profile1
        {
            get { return profile1; }
            set { profile1 = value; }
        }

        public string Keyword
        {
            get { return keyword; }
            set { keyword = value; }
        }

        /// <summary>
        /// Profile match value
        /// </summary>        
        public string SearchString
        {
            get { return searchString; }
            set { searchString = value; }
        }

        /// <summary>
        /// Profile match description
        /// </summary>        
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

	    public string Profile1Name()
	    {
            if (profile1 != -1)
            {
                // Any value other than -1 is used directly as an index, so it must lie inside
                // Analyzer.Profiles.
                return Analyzer.Profiles[profile1].Name;
            }
            return "";
	    }

        public object Clone()
        {
            // Each field is copied into the new instance, so a later setter call on either object
            // does not change the other.
            return new MatchProfile(MatchType, profile1, Keyword, SearchString, Description);
        }


	}
}
