/*
 * Presents several enumerators as one sequence, yielding each in array order until exhausted; for
 * [a,b], [] and [c] it yields a, b, c.
 */
using System.Collections;

namespace SyviNia.Library
{
	public class MultiEnumerator : IEnumerator
	{
		// Private members
		private int enumIndex;

		private IEnumerator[] enumerators;

		public MultiEnumerator(IEnumerator[] enumerators)
		{
			this.enumerators = enumerators;
			// -1 marks "before the first element"; Current returns null there and after the end.
			enumIndex = -1;
		}

		public object Current
		{
			get
			{
				if (enumIndex < 0 || enumIndex >= enumerators.Length)
					return null;

				return enumerators[enumIndex].Current;
			}
		}

		public bool MoveNext()
		{
			// The first call moves from -1 to the first enumerator.
			if (enumIndex < 0)
				enumIndex++;

			if (enumIndex >= enumerators.Length)
				return false;

			// An exhausted enumerator advances the index and retries, so empty enumerators are
			// passed over.
			if (!enumerators[enumIndex].MoveNext())
			{
				enumIndex++;
				return MoveNext();
			}
			else
				return true;
		}

		public void Reset()
		{
			// Resets every inner enumerator and returns to the start.
			foreach (IEnumerator enumerator in enumerators)
			{
				enumerator.Reset();
			}
			enumIndex = -1;
		}
	}
}
