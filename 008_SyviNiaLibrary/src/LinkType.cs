/*
 * Each member's value is the character code of a digit, '0' through '7', not the digit itself.
 */
namespace SyviNia.Library
{
  public enum LinkType
  {
    Normal = '0',
    HardLink = '1',
    SymbolicLink = '2',
    CharacterSpecial = '3',
    BlockSpecial = '4',
    Directory = '5',
    FIFO = '6',
    Contiguous = '7'
  }
}
