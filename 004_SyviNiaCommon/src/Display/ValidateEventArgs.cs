using System;

namespace SyviNia.Common.Display
{
	/// <summary>
	/// Collects the outcome of a validation: each problem is appended as a line of Message and
	/// makes the arguments invalid.
	/// </summary>
	public class ValidateEventArgs : EventArgs
	{
		private bool valid = true;
		private string message = "";

		public bool Valid
		{
			get
			{
				return valid;
			}
			set
			{
				valid = value;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}

		public void Append(string text)
		{
			message += text + Environment.NewLine;
			valid = false;
		}
	}
}
