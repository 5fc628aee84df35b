/*
 * Contract for types that read and write themselves through a BinaryReader and a BinaryWriter.
 */
using System.IO;

namespace SyviNia.Library
{
  public interface ISyviNiaBinary
  {
    void Read(BinaryReader reader);
    void Write(BinaryWriter writer);
  }
}
