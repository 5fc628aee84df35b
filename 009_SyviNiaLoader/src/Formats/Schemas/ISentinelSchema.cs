/*
 * A cloneable schema whose record content is exposed as a stream.
 */
using System;
using System.IO;


namespace SyviNia.Loader.Formats.Schemas
{
    public interface ISentinelSchema: ICloneable
    {
        Stream Content { get; set; }
    }
}
