/*
 * Answers whether a URL starts with any junk entry, using a character trie built once from the
 * manager's FactoryJunk list when this object is constructed. Entries and queries are normalised
 * the same way: the scheme is stripped, the text is lowercased and each character is folded to 7
 * bits to index a 128-slot child array.
 */
using System;
using System.Collections.Generic;

namespace SyviNia.Common {
	public class JunkUrlLookup {
		private JunkUrlLookupNode tree;

		public JunkUrlLookup(JunkUrlManager manager) {
			tree = new JunkUrlLookupNode();
			tree.Build(manager.FactoryJunk.JunkURLs);
		}

		private class JunkUrlLookupNode {
			private JunkUrlLookupNode[] children;

			internal JunkUrlLookupNode() {
				this.Match = false;
				this.children = new JunkUrlLookupNode[128];
			}

			public bool Match {
				get;
				private set;
			}

			internal void Build(List<string> urls) {
				foreach (string url in urls) {
					Build(url);
				}
			}

			private string TrimScheme(string url) {
				int index = url.IndexOf("://", 0, Math.Min(10, url.Length), StringComparison.Ordinal);
				if (index > -1) {
					return url.Substring(index + 3);
				} else {
					return url;
				}
			}

			private void Build(string input) {
				string url = TrimScheme(input).ToLower();
				JunkUrlLookupNode node = this;
				// Add url to tree
				for (int i = 0; i < url.Length; i++) {
					// Masking folds characters above 127 onto ASCII slots, so distinct non-ASCII
					// characters can share a path.
					int pos = url[i] & 0x7F;
					JunkUrlLookupNode next = node.children[pos];
					if (next == null) {
						next = node.children[pos] = new JunkUrlLookupNode();
					}
					node = next;
				}
				node.Match = true;
			}

			public bool Find(string input) {
				string url = TrimScheme(input).ToLower();
				JunkUrlLookupNode node = this;
				// Walk the tree, stop at terminator points
				for (int i = 0; i < url.Length; i++) {
					int pos = url[i] & 0x7F;
					JunkUrlLookupNode next = node.children[pos];
					if (next == null) {
						return false;
					} else if (next.Match) {
						// Stops at the first node that ends an entry, so the entry "ads.x" matches
						// "ads.x.com/y" as a prefix.
						return true;
					}
					node = next;
				}

				return (node != null) && node.Match;
			}
		}

		public bool IsMatch(string input) {
			return tree.Find(input);
		}
	}
}
