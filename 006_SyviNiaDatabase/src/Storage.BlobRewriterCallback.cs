/*
 * Takes user data, an item and its PropertyBag blob, and returns a PropertyBag.
 */
namespace SyviNia.Database
{
	public delegate SyviNia.Library.PropertyBag BlobRewriterCallback(object userData, object item, SyviNia.Library.PropertyBag blob);
}
