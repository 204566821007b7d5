namespace SyvonixSurvey
{
	/// <summary>What an item (question, response, calculation, cross-tab) is calculated on: sub-population, level, universe, weighting (0: the cross-tab's own).</summary>
	public interface IItemProperties
	{
		int SubPopulationId { get; set; }
		int LevelId { get; set; }
		int UniverseId { get; set; }
		int WeightingId { get; set; }
	}

	public class ItemProperties : IItemProperties
	{
		public int SubPopulationId { get; set; }
		public int LevelId { get; set; }
		public int UniverseId { get; set; }
		public int WeightingId { get; set; }

		public ItemProperties Clone() { return (ItemProperties)MemberwiseClone(); }
	}

	/// <summary>How an item is shown.</summary>
	public interface IItemFormatting
	{
		bool isBold { get; set; }
		bool isItalic { get; set; }
		bool isUnderline { get; set; }
		/// <summary>"#rrggbb", "" for the default.</summary>
		string HexaForeColor { get; set; }
		string HexaBackColor { get; set; }
	}

	public class ItemFormatting : IItemFormatting
	{
		public bool isBold { get; set; }
		public bool isItalic { get; set; }
		public bool isUnderline { get; set; }
		public string HexaForeColor { get; set; } = string.Empty;
		public string HexaBackColor { get; set; } = string.Empty;

		public ItemFormatting Clone() { return (ItemFormatting)MemberwiseClone(); }
	}
}
