namespace SyviNia.Library
{
  public enum ProxyMode
  {
    /// <summary>
    /// Numeric values are explicit, so stored settings keep their meaning if members are reordered.
    /// </summary>
    None = 0,
    Default = 1,
    Specified = 2,
    /// <summary>
    /// The proxy the application is configured with (the system default).
    /// </summary>
    PerApplicationProxy = 3
  }
}
