/*
 * Maps numeric codes from log fields to readable labels through six separate switch tables, one
 * per code family. None of the methods keeps state or calls another, so each can be used on its
 * own. Every table falls back to the code's decimal text when no case matches. A caller therefore
 * always gets a string back, and an unknown code shows up as its own number instead of raising an
 * error. The labels are fixed literals written into the code. They are not localized or read from
 * configuration, so changing a label means editing the matching case here.
 */
using System;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Declared without an access modifier, so it is visible only inside this assembly.
    /// </summary>
    static class MicrosoftFTMGCategoryLookup
    {
        /// <summary>
        /// Covers categories 0 through 74 with no gaps. Any other value, such as 75 or -1, comes
        /// back as "75" or "-1".
        /// </summary>
        public static string Lookup(int category)
        {
           // Every case returns at once, so no break is needed and no case falls through to the
           // next.
           switch(category)
            {
                // Zero has its own label, so a field left at its default value reads as Unknown
                // rather than 0.
                case 0:
                    return "Unknown";
                case 1:
                    return "Alcohol";
                case 2:
                    return "Anonymizers";
                case 3:
                    return "Art/Culture/Heritage";
                case 4:
                    return "Blogs/Wiki";
                case 5:
                    return "Botnet";
                case 6:
                    return "Chat";
                case 7:
                    return "Child Friendly Materials";
                case 8:
                    return "Criminal Activities";
                case 9:
                    return "Dating/Personals";
                case 10:
                    return "Digital Postcards";
                case 11:
                    return "Dubious";
                case 12:
                    return "Edge Content Servers/Infrastructure";
                case 13:
                    return "Education/Reference";
                case 14:
                    return "Employment";
                case 15:
                    return "Fashion/Beauty";
                case 16:
                    return "Financial";
                case 17:
                    return "Forum/Bulletin Boards";
                case 18:
                    return "Free Hosting";
                case 19:
                    return "Gambling";
                case 20:
                    return "Games";
                case 21:
                    return "General Business";
                case 22:
                    return "General Entertainment";
                case 23:
                    return "Government/Military";
                case 24:
                    return "Hacking/Computer Crime";
                case 25:
                    return "Hate/Discrimination";
                case 26:
                    return "Health";
                case 27:
                    return "Humor/Comics";
                case 28:
                    return "Illegal Drugs";
                case 29:
                    return "Internet Services";
                // This label is returned exactly as written, entity text included; nothing here
                // decodes it.
                case 30:
                    return "Legal Services &amp; Reference";
                case 31:
                    return "Lifestyle Choices";
                case 32:
                    return "Malicious";
                case 33:
                    return "Mature Content";
                case 34:
                    return "Media Sharing";
                case 35:
                    return "Motor Vehicles";
                case 36:
                    return "News";
                case 37:
                    return "Non-Profit/Advocacy/NGO";
                case 38:
                    return "Nudity";
                case 39:
                    return "Obscene/Tasteless";
                case 40:
                    return "Online Communities";
                case 41:
                    return "Online Trading/Brokerage";
                case 42:
                    return "P2P/File Sharing";
                case 43:
                    return "Parked Domain";
                case 44:
                    return "Personal Network Storage";
                case 45:
                    return "Phishing";
                case 46:
                    return "Politics/Opinion";
                case 47:
                    return "Pornography";
                case 48:
                    return "Portal Sites";
                case 49:
                    return "Public Information";
                case 50:
                    return "Real Estate";
                case 51:
                    return "Recreation/Hobbies";
                case 52:
                    return "Religion/Ideology";
                case 53:
                    return "Remote Access";
                case 54:
                    return "Restaurants/Dining";
                case 55:
                    return "School Cheating Information";
                case 56:
                    return "Search Engines";
                case 57:
                    return "Self Defense";
                case 58:
                    return "Shareware/Freeware";
                case 59:
                    return "Shopping";
                case 60:
                    return "Social Opinion";
                case 61:
                    return "Spam URLs";
                case 62:
                    return "Sports";
                case 63:
                    return "Spyware/Adware";
                case 64:
                    return "Streaming Media";
                case 65:
                    return "Technical Information";
                case 66:
                    return "Tobacco";
                case 67:
                    return "Travel";
                case 68:
                    return "Usenet News";
                case 69:
                    return "Violence";
                case 70:
                    return "Weapons";
                case 71:
                    return "Web Ads";
                case 72:
                    return "Web E-mail";
                case 73:
                    return "Web Phone";
                case 74:
                    return "Web-based Productivity Applications";
            }

            // Reached only when no case matched; the number itself becomes the label.
            return category.ToString();
        }

        /// <summary>
        /// Maps 0 to 3 to None, Allowed, Cleaned and Blocked. Blocked is also a NISLookup label, so
        /// a label on its own does not show which table produced it.
        /// </summary>
        public static string MIActionLookup(int MIA)
        {
            switch(MIA)
            {
                case 0:
                    return "None";
                case 1:
                    return "Allowed";
                case 2:
                    return "Cleaned";
                case 3:
                    return "Blocked";
            }
            // For example, 4 returns "4".
            return MIA.ToString();
        }

        /// <summary>
        /// The largest table after Lookup, covering 0 through 27 with no gaps. Codes 0 and 1 have
        /// similar but different labels, None and None Detected, so any check on the text must
        /// compare the whole string.
        /// </summary>
        public static string ResultLookup(int MIR)
        {
            switch(MIR)
            {
                case 0:
                    return "None";
                case 1:
                    return "None Detected";
                case 2:
                    return "Low and Medium Threats Allowed";
                case 3:
                    return "Infected";
                case 4:
                    return "Suspicious Files";
                case 5:
                    return "Encrypted Files";
                case 6:
                    return "Max Archive Nesting Exceeded";
                case 7:
                    return "Max Size Exceeded";
                case 8:
                    return "Mex Unpacked Size Exceeded";
                case 9:
                    return "Unknown Encoding";
                case 10:
                    return "Corrupted File";
                case 11:
                    return "Timeout";
                case 12:
                    return "Storage Limit Exceeded";
                case 13:
                    return "Unsupported Format";
                case 14:
                    return "Status Not Required";
                case 15:
                    return "Other";
                case 16:
                    return "Disabled";
                case 17:
                    return "Disabled For Policy Rule";
                case 18:
                    return "Disabled For Chaining Rule";
                case 19:
                    return "Exception List";
                case 20:
                    return "Proxy Originated Response";
                case 21:
                    return "Served By Filter";
                case 22:
                    return "Streaming";
                case 23:
                    return "Response To Connect";
                case 24:
                    return "Routed By CARP";
                case 25:
                    return "Source Exeption List";
                case 26:
                    return "Definition Folder Not Specified";
                case 27:
                    return "Range Response";
            }
            // Codes above 27 or below zero fall through to their decimal text.
            return MIR.ToString();
        }

        /// <summary>
        /// Four codes, 0 to 3. Here 0 is Unchanged rather than None, unlike the tables around it.
        /// </summary>
        public static string DMethodLookup(int MIDM)
        {
            switch(MIDM)
            {
                case 0:
                    return "Unchanged";
                case 1:
                    return "Standard Trickling";
                case 2:
                    return "Fast Trickling";
                case 3:
                    return "Progress Notification";
            }
            // Any code outside 0 to 3, such as 7, returns its digits, here "7".
            return MIDM.ToString();
        }

        /// <summary>
        /// Five levels from 0 (None) up to 4 (Severe), ordered so that a higher code gives a
        /// stronger label.
        /// </summary>
        public static string TlevelLookup(int MITL)
        {
            switch(MITL)
            {
                case 0:
                    return "None";
                case 1:
                    return "Low";
                case 2:
                    return "Medium";
                case 3:
                    return "High";
                case 4:
                    return "Severe";
            }
            // A code of 5 or more, or a negative one, returns its digits.
            return MITL.ToString();
        }

        /// <summary>
        /// Codes 0 to 3. As in Lookup, 0 maps to Unknown rather than None.
        /// </summary>
        public static string NISLookup(int NISSR)
        {
            switch(NISSR)
            {
                case 0:
                    return "Unknown";
                case 1:
                    return "Inspected";
                case 2:
                    return "Blocked";
                case 3:
                    return "Detected";
            }
            // Any other code returns its digits, as in the other tables.
            return NISSR.ToString();
        }
    }

}
