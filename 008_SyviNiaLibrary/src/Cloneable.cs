/*
 * Lets any caller make a shallow field-by-field copy of an instance.
 */
namespace SyviNia.Library
{
    public class Cloneable
    {
        public new object MemberwiseClone()
        {
            return base.MemberwiseClone();
        }
    }
}
