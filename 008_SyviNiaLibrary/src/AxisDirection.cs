/*
 * Two axes, X and Y; Horizontal and Left share X's value, Vertical and Up share Y's.
 */
namespace SyviNia.Library
{
  public enum AxisDirection
  {
    X,
    Y,
    Horizontal = X,
    Vertical = Y,
    Left = X,
    Up = Y
  }
}
