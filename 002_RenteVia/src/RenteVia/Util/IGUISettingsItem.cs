namespace RenteVia.Util
{
	/// <summary>
	/// A setting shown on the configuration window: its caption, and a check of what was entered.
	/// </summary>
	public interface IGUISettingsItem
	{
		string Caption { get; set; }

		/// <summary>False, after telling the user why, when the entry cannot be used.</summary>
		bool ValidateEntry();
	}
}
