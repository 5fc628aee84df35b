namespace SyviNia.Loader.Inputs
{
	/// <summary>
	/// The kind of source an input reads, as chosen in the input wizard.
	/// </summary>
	public enum InputType
	{
		File,
		Ftp,
		PacketLogic,
		Database,
		WindowsEventLog
	}
}
