using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace SyviNia.Library
{
	/// <summary>
	/// A set of integers kept as sorted, non-overlapping inclusive ranges, so that large runs
	/// (such as "every item selected") cost one entry. Every change is reported through OnChanged.
	/// </summary>
	public class Set : IEnumerable
	{
		// Sorted by lower bound; ranges never overlap or touch.
		private List<int[]> ranges = new List<int[]>();

		public event RangeChangedEventHandler Changed;

		protected virtual void OnChanged(RangeChangedEventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}

		/// <summary>
		/// Number of integers in the set.
		/// </summary>
		public int Count
		{
			get
			{
				long count = 0;
				foreach (int[] range in ranges)
					count += (long)range[1] - range[0] + 1;
				return (int)Math.Min(count, int.MaxValue);
			}
		}

		/// <summary>
		/// Smallest member, or int.MinValue when the set is empty.
		/// </summary>
		public int First
		{
			get { return ranges.Count == 0 ? int.MinValue : ranges[0][0]; }
		}

		public bool Exists(int value)
		{
			foreach (int[] range in ranges)
			{
				if (value < range[0])
					return false;
				if (value <= range[1])
					return true;
			}
			return false;
		}

		public void Add(int value)
		{
			Add(value, value);
		}

		/// <summary>
		/// Adds lower..upper, both ends included.
		/// </summary>
		public void Add(int lower, int upper)
		{
			if (lower > upper)
			{
				int swap = lower;
				lower = upper;
				upper = swap;
			}

			int newLower = lower;
			int newUpper = upper;
			int index = 0;
			while (index < ranges.Count)
			{
				int[] range = ranges[index];
				// Ranges that overlap or touch the new one are merged into it.
				if ((long)range[1] + 1 < newLower)
				{
					index++;
					continue;
				}
				if (range[0] > (long)newUpper + 1)
					break;
				newLower = Math.Min(newLower, range[0]);
				newUpper = Math.Max(newUpper, range[1]);
				ranges.RemoveAt(index);
			}
			ranges.Insert(index, new int[] { newLower, newUpper });
			OnChanged(new RangeChangedEventArgs(ChangeType.Adding, lower, upper));
		}

		public void Remove(int value)
		{
			Remove(value, value);
		}

		/// <summary>
		/// Removes lower..upper, both ends included.
		/// </summary>
		public void Remove(int lower, int upper)
		{
			if (lower > upper)
			{
				int swap = lower;
				lower = upper;
				upper = swap;
			}

			bool changed = false;
			for (int index = 0; index < ranges.Count; index++)
			{
				int[] range = ranges[index];
				if (range[1] < lower || range[0] > upper)
					continue;

				changed = true;
				ranges.RemoveAt(index);
				if (range[1] > upper)
					ranges.Insert(index, new int[] { upper + 1, range[1] });
				if (range[0] < lower)
					ranges.Insert(index, new int[] { range[0], lower - 1 });
				else
					index--;
			}
			if (changed)
				OnChanged(new RangeChangedEventArgs(ChangeType.Remove, lower, upper));
		}

		public void Clear()
		{
			ranges.Clear();
			OnChanged(new RangeChangedEventArgs(ChangeType.Clear, 0, 0));
		}

		/// <summary>
		/// Reads a "Set" element: one "range" element per run, with lower and upper attributes
		/// (both included). Other content is skipped.
		/// </summary>
		public void Read(XmlReader reader)
		{
			ranges.Clear();
			reader.MoveToContent();
			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement("Set");
			if (empty)
				return;
			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				string lower = reader.NodeType == XmlNodeType.Element ? reader.GetAttribute("lower") : null;
				string upper = reader.NodeType == XmlNodeType.Element ? reader.GetAttribute("upper") : null;
				if (reader.Name == "range" && lower != null && upper != null)
					Add(int.Parse(lower, CultureInfo.InvariantCulture), int.Parse(upper, CultureInfo.InvariantCulture));
				reader.Skip();
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Enumerates the members in ascending order.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach (int[] range in ranges.ToArray())
				for (long i = range[0]; i <= range[1]; i++)
					yield return (int)i;
		}
	}
}
