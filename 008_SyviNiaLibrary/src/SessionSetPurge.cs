/*
 * Callback handed a SessionSet.Range key and an object value; it returns nothing.
 */
using System;

namespace SyviNia.Library
{
  public delegate void PurgeCallback(SessionSet.Range key, object value);
}
