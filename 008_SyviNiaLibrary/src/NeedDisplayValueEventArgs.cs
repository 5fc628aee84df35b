/*
 * Carries a column and raw value, with display text that starts as the value's string form and can
 * be replaced through the setter.
 */
namespace SyviNia.Library
{
    public class NeedDisplayValueEventArgs
    {
        private int column;
        private object value;
        private string text;

        public NeedDisplayValueEventArgs(int column, object value)
        {
            this.column = column;
            this.value = value;
            // A null value throws NullReferenceException here, because ToString is called on it.
            this.text = value.ToString();
        }

        public int Column
        {
            get { return this.column; }
        }

        public object Value
        {
            get { return this.value; }
        }

        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
    }
}
