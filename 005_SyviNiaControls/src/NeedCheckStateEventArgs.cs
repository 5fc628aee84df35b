namespace SyviNia.Controls
{
	/// <summary>
	/// Handler type for supplying a check state on request.
	/// </summary>
	public delegate void NeedCheckStateEventHandler(object sender, NeedCheckStateEventArgs e);

	/// <summary>
	/// Asks the owner of a CheckView whether the item at Index is checked; the handler sets State.
	/// </summary>
	public class NeedCheckStateEventArgs : System.EventArgs
	{
		private int index;
		private bool state;

		public NeedCheckStateEventArgs(int index)
		{
			this.index = index;
		}

		public int Index
		{
			get { return index; }
		}

		public bool State
		{
			get { return state; }
			set { state = value; }
		}
	}
}
