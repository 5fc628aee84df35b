/*
 * Carries a DirectoryAdapter from a NeedAdapter handler back to the control that raised the event;
 * null means none was supplied.
 */
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;

using Novell.Directory.Ldap;

namespace SyviNia.Common.Ldap.Display {
	public class LdapControlNeedAdapterEventArgs {
		private DirectoryAdapter adapter;

		public LdapControlNeedAdapterEventArgs() {
			adapter = null;
		}

		public DirectoryAdapter Adapter {
			get { return adapter; }
			set { adapter = value; }
		}
	}
}
