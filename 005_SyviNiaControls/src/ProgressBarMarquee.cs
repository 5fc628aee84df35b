using System;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Switches a progress bar between an endless marquee (work of unknown length under way) and
	/// an empty bar.
	/// </summary>
	public class ProgressBarMarquee
	{
		private ProgressBar bar;
		private bool marquee;

		public ProgressBarMarquee(ProgressBar bar)
		{
			this.bar = bar;
		}

		public bool Marquee
		{
			get { return marquee; }
			set
			{
				marquee = value;
				if (marquee)
				{
					bar.Style = ProgressBarStyle.Marquee;
					bar.MarqueeAnimationSpeed = 50;
				}
				else
				{
					bar.Style = ProgressBarStyle.Blocks;
					bar.Value = bar.Minimum;
				}
			}
		}
	}
}
