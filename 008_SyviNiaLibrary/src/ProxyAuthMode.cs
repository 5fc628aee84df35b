namespace SyviNia.Library
{
  public enum ProxyAuthMode
  {
    /// <summary>
    /// Numeric values are explicit, so stored settings keep their meaning if members are reordered.
    /// </summary>
    None = 0,
    Auto = 1,
    Manual = 2
  }
}
