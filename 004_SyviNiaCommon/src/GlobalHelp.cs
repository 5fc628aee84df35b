/*
 * Keeps one process-wide callback registered by Setup and forwards each ShowTopic request to it;
 * before Setup, or after Setup(null), requests are dropped.
 */
using SyviNia;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Common {
	public static class GlobalHelp {
		private static StringDelegate showTopicDelegate;

		public static void Setup(StringDelegate showTopicDelegate) {
			GlobalHelp.showTopicDelegate = showTopicDelegate;
		}

		public static void ShowTopic(string topic) {
			if (showTopicDelegate != null) {
				showTopicDelegate(topic);
			}
		}
	}
}
