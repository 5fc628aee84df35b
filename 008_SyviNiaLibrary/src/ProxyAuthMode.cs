namespace SyviNia.Library
{
  public enum ProxyAuthMode
  {
    /// <summary>
    /// Numeric values are explicit, so stored settings keep their meaning if members are reordered.
    /// </summary>
    None = 0,
    Auto = 1,
    Manual = 2,
    /// <summary>
    /// Leaves the credentials the proxy has by default.
    /// </summary>
    ProxyDefault = 3
  }
}
