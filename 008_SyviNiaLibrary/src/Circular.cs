using System;
using System.Threading;

namespace SyviNia.Library
{
    /// <summary>
    /// Fixed-size ring shared by one producer and one consumer. Each slot carries a flag that marks
    /// whether it holds an item.
    /// </summary>
    public class Circular<T>
    {
        private T[] items;
        private bool[] filled;
        private int read;
        private int write;
        private bool abort;
        private TimeSpan delay;

        /// <summary>
        /// Polls every delay until the slot's empty state matches empty or Abort is set; it returns
        /// false only after an abort.
        /// </summary>
        private bool Wait(int index, bool empty)
        {
            bool ready = false;
            while (!ready && !abort)
            {
                ready = (!filled[index]) == empty;
                Thread.Sleep(this.delay);
            }
            return ready;
        }

        private bool ReadWait(int index)
        {
            return Wait(index, false);
        }

        private bool WriteWait(int index)
        {
            return Wait(index, true);
        }

        public Circular(int size) : this(size, new TimeSpan(0, 0, 0, 0, 5))
        {
        }

        public Circular(int size, TimeSpan delay)
        {
            this.items = new T[size];
            this.filled = new bool[size];
            this.delay = delay;
        }

        public void Abort()
        {
            this.abort = true;
        }

        public void Add(T value)
        {
            // Blocks while the write slot still holds an item, i.e. while the ring is full.
            if (WriteWait(write))
            {
                items[write] = value;
                filled[write] = true;
                write = (write + 1)%items.Length;
            }
        }

        /// <summary>
        /// Returns default(T) when waiting was aborted, indistinguishable from a stored default.
        /// </summary>
        public T Remove()
        {
            T value;
            TryRemove(out value);
            return value;
        }

        public bool TryRemove(out T value)
        {
            if (ReadWait(read))
            {
                value = items[read];
                // Clearing the slot's flag is what marks it free for the writer.
                items[read] = default(T);
                filled[read] = false;
                read = (read + 1)%items.Length;
                return true;
            }
            value = default(T);
            return false;
        }

        public bool Empty()
        {
            return !filled[read];
        }

        public bool Full()
        {
            return filled[write];
        }
    }
}
