namespace SyviNia.Library
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public static class Authentication
    {
        /// <summary>
        /// Values used for the logon type parameter in LogonUser API call
        /// </summary>
        public enum LogonType
        {
            /// <summary>
            /// The normal logon type for an interactive (mouse and keyboard) user
            /// </summary>
            Interactive = 2,
            /// <summary>
            /// A network logon type for use with resources
            /// </summary>
            Network = 3,
            /// <summary>
            /// A batch logon type, intended for batch servers
            /// </summary>
            Batch = 4,
            /// <summary>
            /// A service logon type, intended for Win32 services
            /// </summary>
            Service = 5,
            /// <summary>
            /// A cached unlock mode to handle unlocking locked computers
            /// </summary>
            Unlock = 7,
            /// <summary>
            /// An allow cleartext logon type for Internet information server (IIS)
            /// </summary>
            NetworkCleartext = 8,
            /// <summary>
            /// A new credentials logon type - RunAs /netonly equivalent
            /// </summary>
            NewCredentials = 9
        }
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int LogonUser(string lpszUsername,
                string lpszDomain,
                string lpszPassword,
                LogonType dwLogonType,
                int dwLogonProvider,
                ref IntPtr phToken
            );

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Returns true when the user name and password can sign in interactively; error always
        /// receives the system message text.
        /// </summary>
        public static bool PasswordChecker(string Username, string Password, string Domain,
            out string error)
        {
            // A domain equal to this machine's name is blanked so the account is checked against
            // the local machine.
            if(Domain == Environment.MachineName) Domain = "";
            IntPtr ptr;
            ptr = IntPtr.Zero;

            LogonUser(Username,
                Domain,
                Password,
                LogonType.Interactive,
                0,
                ref ptr
                );
            // The token is only used to test success, so it is closed straight away; when logon
            // fails it is still zero.
            CloseHandle(ptr);
            // The last Win32 error is read after CloseHandle, so the message may describe that
            // call rather than the logon.
            error = new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message;
            // The result depends only on whether a token was filled in; the return value of
            // LogonUser is ignored, so a zero token means the credentials were rejected.
            return ptr != IntPtr.Zero;
        }
    }
}
