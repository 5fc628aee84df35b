/*
 * Whether an input's size is measured in bytes or in records.
 */
using SyviNia.Loader.Formats;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Inputs
{
    public enum InputSizeType
    {
        Bytes,
        Records
    }
}
