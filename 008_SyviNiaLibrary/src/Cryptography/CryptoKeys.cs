namespace SyviNia.Library
{
	/// <summary>
	/// Keys handed to RollingEncryption. Common protects the passwords the programs keep in their
	/// settings files.
	/// </summary>
	public static class CryptoKeys
	{
		public static readonly string Common = "SyviNia.Common.Settings";
	}
}
