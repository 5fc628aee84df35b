/*
 * Declares an empty internal class whose only member is a parameterless constructor.
 */
namespace SyviNia.Loader.Formats.Schemas
{
    internal class _01HowTo
    {
        public _01HowTo()
        {
        }

    }
}
