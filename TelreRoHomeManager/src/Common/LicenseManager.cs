namespace TelreRo.Common
{
	public enum LicenseType
	{
		Trial,
		Full
	}

	public class License
	{
		public License(LicenseType type)
		{
			this.Type = type;
		}

		public LicenseType Type { get; private set; }
	}

	/// <summary>
	/// The licence the program runs under. No key or registration exists in this program, so it is
	/// always the trial, with its limit of five inventory items.
	/// </summary>
	public static class LicenseManager
	{
		private static readonly License trial = new License(LicenseType.Trial);

		public static License CurrentLicense
		{
			get { return trial; }
		}
	}
}
