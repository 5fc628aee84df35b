/*
 * Bit flags that may be combined with OR; Async and Loop occupy separate bits.
 */
using System;

namespace SyviNia.Library
{
  [Flags]
  public enum SoundFlags
  {
    Async = 0x0001,
    Loop = 0x0008
  }
}
