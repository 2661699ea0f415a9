/*
 * Keeps the user-scoped settings in one shared Settings instance; EntryPoint reads the filter and
 * the client id at start and saves them on exit.
 */
using System.Configuration;

namespace TelreRo.HomeManager.Properties
{
	/// <summary>The user's settings: the list's filter and this installation's client id.</summary>
	public sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the instance so that calls from several threads take a lock.
		/// </summary>
		private static Settings defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("Category")]
		public string InventoryFilter
		{
			get { return (string)this["InventoryFilter"]; }
			set { this["InventoryFilter"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int InventoryFilterValue
		{
			get { return (int)this["InventoryFilterValue"]; }
			set { this["InventoryFilterValue"] = value; }
		}

		/// <summary>
		/// The empty default makes EntryPoint create a new GUID on the first run.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string ClientGUID
		{
			get { return (string)this["ClientGUID"]; }
			set { this["ClientGUID"] = value; }
		}
	}
}
