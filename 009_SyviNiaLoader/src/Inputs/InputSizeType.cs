using SyviNia.Loader.Formats;
using SyviNia.Loader.Outputs;
using SyviNia.Loader.Outputs.Schemas;
using SyviNia.Loader.Inputs.Schemas;
using SyviNia.Loader.Inputs.Schemas.Json;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Inputs
{
    /// <summary>
    /// Unit for an input's size, measured either in raw bytes or in a count of records.
    /// </summary>
    public enum InputSizeType
    {
        Bytes,
        Records
    }
}
