using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Information common to all telephony/SMS objects.
	/// </summary>
	[Serializable]
	[BaseSchema()]
	[DisplayName("All Telephony Schemas")]
	[UserInfo(new string[]{"[CallerNo]"})]
	[ImageName("Phone")]
	public abstract class TelephonySchema : BaseSchema
	{
		private string callerNo = "";
		private string calledNo = "";
		private TimeSpan duration = TimeSpan.Zero;

		protected TelephonySchema()
		{}

		// Subclasses pass in a new instance; the base fields are copied first, then the caller,
		// called and duration values.
		protected object Clone(TelephonySchema cloned)
		{
			base.Clone(cloned);
			cloned.CallerNo = callerNo;
			cloned.CalledNo = calledNo;
			cloned.Duration = duration;		
			return cloned;
		}

		/// <summary>
		/// Phone number that made the call.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Caller Number")]
		[ImageName("PhoneCaller")]
		[Description("The phone number that made the call")]
		public string CallerNo
		{
			get
			{
				return callerNo;
			}
			set
			{
				callerNo = value;
			}
		}

		/// <summary>
		/// Phone number that was dialled.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Called Number")]
		[ImageName("PhoneCalled")]
		[Description("The phone number that was dialed")]
		public string CalledNo
		{
			get
			{
				return calledNo;
			}
			set
			{
				calledNo = value;
			}
		}

		/// <summary>
		/// The duration of the phone call/sms message.
		/// </summary>
		[Summable]
		[Basic]
		[DisplayName("Duration")]
		[Description("How long the phone call lasted")]
		public TimeSpan Duration
		{
			get
			{
				return duration;
			}
			set
			{
				duration = value;
			}
		}
	}
}
