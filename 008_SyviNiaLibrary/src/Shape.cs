/*
 * Seven shape names, numbered from zero in declared order, starting with Circle.
 */
namespace SyviNia.Library
{
  public enum Shape
  {
    Circle, Square, Point, Diamond, Star, Cross, Multiply
  }
}
