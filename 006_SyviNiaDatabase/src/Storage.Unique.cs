/*
 * Pairs a name with an integer counter. FromHash turns each Hashtable entry into one Unique,
 * casting the key to string and the value to int, so entries of other types throw
 * InvalidCastException. The result follows the Hashtable's enumeration order.
 */
using System.Collections;

namespace SyviNia.Database
{
	public class Unique
	{
		private string name;
		private int counter;

		public Unique()
		{
		}

		public Unique(string name, int counter)
		{
			this.name = name;
			this.counter = counter;
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public int Counter
		{
			get
			{
				return counter;
			}
			set
			{
				counter = value;
			}
		}

		public static Unique[] FromHash(Hashtable hash)
		{
			ArrayList a = new ArrayList();
			foreach (DictionaryEntry d in hash)
			{
				a.Add(new Unique((string)d.Key, (int)d.Value));
			}
			return (Unique[])a.ToArray(typeof(Unique));
		}
	}
}
