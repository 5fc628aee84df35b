/*
 * Callback given an existing record; returns its RewriteAction and a replacement record through
 * ref.
 */
namespace SyviNia.Database
{
	public delegate void TableRewriterCallback(object userData, object existingRecord, ref RewriteAction action, ref object newRecord);
}
