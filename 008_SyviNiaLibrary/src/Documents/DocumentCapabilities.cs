/*
 * Bit flags that combine with OR, each member one distinct bit; Images shares Image's bit and None
 * is zero, so an empty set tests as None.
 */
using System;

namespace SyviNia.Library.Documents
{
  [Flags]
  public enum DocumentCapabilities
  {
    None        = 0,
    Section     = 0x01,
    Heading     = 0x02,
    Paragraph   = 0x04,
    Link        = 0x08,
    Image       = 0x10,
    Images      = Image,
    Table       = 0x20,
    TableChart  = 0x40,
    Styles      = 0x80
  }
}
