/*
 * Colour callbacks: one maps a colour to another, one yields a colour per index and count.
 */
using System.Drawing;

namespace SyviNia.Library
{
  public delegate Color PixelModifyDelegate(Color input);

  public delegate void GraphColoriseDelegate(out Color col, int index, int count);
}
