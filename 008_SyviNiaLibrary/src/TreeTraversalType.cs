using System;

namespace SyviNia.Library
{
  /// <summary>
  /// Marked serializable so that settings holding it can be serialized.
  /// </summary>
  [Serializable]
  public enum TreeTraversalType
  {
    DepthFirst,
    BreadthFirst,
    /// <summary>
    /// Each node before its children, like DepthFirst.
    /// </summary>
    PreOrder
  }
}
