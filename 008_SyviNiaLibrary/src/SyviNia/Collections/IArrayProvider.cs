/*
 * Contract whose single method receives a byte array and an integer offset into it.
 */
using SyviNia.Library;

namespace SyviNia.Collections
{
  public interface IArrayProvider
  {
    void GetData(byte[] data, int offset);
  }
}
