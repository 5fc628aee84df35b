/*
 * Loads the junk URL list from a file at construction and serves a trie lookup that is built
 * lazily under a lock. Restore re-reads the file, and Dirty discards the lookup so that the next
 * access rebuilds it from the current list.
 */
using System.Collections;
using SyviNia.Library;

namespace SyviNia.Common {
	public class JunkUrlManager : CollectionBase {
		private string FilePath;
		private JunkUrlLookup lookup;
		private object lookupLock = new object();

		public JunkUrlManager(string filepath) {
			this.FactoryJunk = new JunkUrlCollection();
			this.FilePath = filepath;

			Restore();
		}

		public JunkUrlCollection FactoryJunk {
			get;
			private set;
		}

		public JunkUrlLookup Lookup {
			get {
				lock (lookupLock) {
					JunkUrlLookup c;
					if(((c = lookup) == null)) {
						lookup = c = new JunkUrlLookup(this);
					}
					return c;
				}
			}
		}

		public void Dirty() {
			lock (lookupLock) {
				lookup = null;
			}
		}


		public void Restore() {
			XmlSupport.Read(FilePath, (ISyviNiaXml) FactoryJunk);
			Dirty();
		}

		public bool IsJunk(string url) {
			return Lookup.IsMatch(url);
		}
	}
}
