/*
 * Abstract base for container inputs; it adds nothing to Input.
 */
using SyviNia.Loader.Display;

namespace SyviNia.Loader.Inputs
{
	public abstract class AbstractContainer : Input
	{
		protected AbstractContainer ()
		{
		}
	}
}
