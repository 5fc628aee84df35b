namespace SyviNia.Loader.Formats
{
    internal static class IronPortSupport
    {
        /// <summary>
        /// Sizes outside 0 to 1 TiB (1099511627776 = 2^40 bytes) are treated as bogus and become 0.
        /// </summary>
        internal static long ValidateSize(long input)
        {
            // not negative and not greater than 1 terabyte.
            if (input >= 0 && input <= 1099511627776)
                return input;
            else
                return 0;
        }

    }
}
