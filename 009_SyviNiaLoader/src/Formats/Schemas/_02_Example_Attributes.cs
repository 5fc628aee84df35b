/*
 * Declares an empty internal class holding only a parameterless constructor that does nothing.
 */
namespace SyviNia.Loader.Formats.Schemas
{
    internal class _02_Example_Attributes
    {
        public _02_Example_Attributes()
        {
        }
    }
}
