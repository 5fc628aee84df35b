/*
 * Draws each string in the list into a rectangle on a shared A4-sized bitmap. It then measures
 * every word with GDI+ to find where the drawing wrapped and cuts each string into its wrapped
 * lines. Finally it saves the bitmap. The static bitmap and graphics are shared by all instances,
 * so Render clears them first.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SyviNia.Library.Documents
{
	internal class PdfPage
	{
		static Bitmap bitmap = new Bitmap(
			Metrics.PointToPixel(595),
			Metrics.PointToPixel(842));
		static Graphics graphics = Graphics.FromImage(bitmap);

		/// <summary>
		/// Returns one range per run of non-whitespace characters; for example, "ab  cd" gives
		/// (0,2) and (4,2).
		/// </summary>
		private CharacterRange[] GetRanges(string s)
		{
			ArrayList ranges = new ArrayList();

			int i = 0;
			int start = -1;

			while (i < s.Length)
			{
				while (i < s.Length && Char.IsWhiteSpace(s[i]))
				{
					i++;
				}
				if (i >= s.Length)
				{
					break;
				}
				start = i++;
				while (i < s.Length && !Char.IsWhiteSpace(s[i]))
				{
					i++;
				}
				ranges.Add(new CharacterRange(start, i++ - start));
			}

			return (CharacterRange[])ranges.ToArray(typeof(CharacterRange));
		}

		public void Render(ArrayList list)
		{
			ArrayList wrapped = new ArrayList();
			Font font = new Font("Arial", 24);

			graphics.Clear(Color.White);
			
			// 451 by 698 points becomes 601 by 931 pixels at 96 dpi.
			Rectangle rect = new Rectangle(0, 0, Metrics.PointToPixel(451), Metrics.PointToPixel(698));

			graphics.DrawRectangle(Pens.Red, rect);

			foreach (string text in list)
			{
				graphics.DrawString(text, font, Brushes.Black, rect);
				
				CharacterRange[] ranges = GetRanges(text);

				if(ranges.Length > 0)
				{
					StringFormat format = new StringFormat();
					
					RectangleF[] rectangles = new RectangleF[ranges.Length];

					// GDI+ measures at most 32 character ranges per call.
					for(int j = 0; j < ranges.Length; j += 32)
					{
						CharacterRange[] batch = new CharacterRange[Math.Min(32, ranges.Length - j)];
						Array.Copy(ranges, j, batch, 0, batch.Length);
						format.SetMeasurableCharacterRanges(batch);
					
						// Regions come back in batch order, so index j + i maps each bound back to
						// its word.
						Region[] regions = graphics.MeasureCharacterRanges(text, font, rect, format);

						for(int i = 0; i < regions.Length; i++)
						{
							rectangles[j + i] = regions[i].GetBounds(graphics);
						}
					}
					
					// Consecutive words sharing the same Top lie on one drawn line; each group
					// ends at a word whose Top differs.
					float top = rectangles[0].Top;
					int start = 0;
					int end = 0;

					while (end < rectangles.Length)
					{
						while (end < rectangles.Length && rectangles[end].Top == top)
						{
							end++;
						}

						if(end == rectangles.Length)
						{
							wrapped.Add(text.Substring(start));
						}
						else
						{
							wrapped.Add(text.Substring(start, ranges[end - 1].First + ranges[end - 1].Length - start));
							// The next line starts one character past the last word, skipping its
							// single separator.
							start = ranges[end - 1].First + ranges[end - 1].Length + 1;
							top = rectangles[end].Top;
						}
					}
				}
				
			}

			bitmap.Save(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "test.bmp"));
		}
	}
}
