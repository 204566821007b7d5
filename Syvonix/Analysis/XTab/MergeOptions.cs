namespace Analysis.XTab
{
	/// <summary>A total row or column of a cross-tab.</summary>
	public interface IMergeOptionsTotal
	{
		string Caption { get; set; }
		bool Visible { get; set; }
		bool ShowAtBeginning { get; set; }
	}

	public class MergeOptionsTotal : IMergeOptionsTotal
	{
		/// <summary>
		/// Every total starts hidden, with the caption "Total".
		/// </summary>
		public string Caption { get; set; } = "Total";
		public bool Visible { get; set; }
		public bool ShowAtBeginning { get; set; }
	}

	public class MergeOptionsSuppression
	{
		/// <summary>Hides the lines whose total is not above ThresholdValue.</summary>
		public bool Activate { get; set; }
		public double ThresholdValue { get; set; }
	}

	public class MergeOptionsTotals
	{
		/// <summary>
		/// The engine reads the Row, Column and Edge totals. Each owns a separate instance, so
		/// changing one leaves the others alone.
		/// </summary>
		public IMergeOptionsTotal Row { get; set; } = new MergeOptionsTotal();
		public IMergeOptionsTotal Question { get; set; } = new MergeOptionsTotal();
		public IMergeOptionsTotal Column { get; set; } = new MergeOptionsTotal();
		public IMergeOptionsTotal Edge { get; set; } = new MergeOptionsTotal();
	}

	public class MergeOptionsCaptions
	{
		/// <summary>
		/// Question captions and calculation captions start shown.
		/// </summary>
		public bool ShowQuestionCaptionsInRow { get; set; } = true;
		public bool ShowQuestionCaptionsInColumn { get; set; } = true;
		public bool ShowQuestionCaptionsInEdge { get; set; } = true;
		public bool QuestionCaptionsInTheirOwnRow { get; set; }
		public bool ShowCalculationCaptions { get; set; } = true;
		public bool SuperposeResponses { get; set; }
	}

	public class MergeOptionsSuppressions
	{
		public MergeOptionsSuppression Row { get; set; } = new MergeOptionsSuppression();
		public MergeOptionsSuppression Column { get; set; } = new MergeOptionsSuppression();
		public MergeOptionsSuppression Edge { get; set; } = new MergeOptionsSuppression();
	}

	/// <summary>0: no sort, 1: descending, 2: ascending.</summary>
	public class MergeOptionsSortings
	{
		public int Row { get; set; }
		public int Column { get; set; }
		public int Edge { get; set; }
	}

	public class MergeOptionsBreaks
	{
		public bool OnePagePerQuestionInRow { get; set; }
		public bool OnePagePerQuestionInColumn { get; set; }
		/// <summary>
		/// On by default: the engine makes one page per edge line only while this is set.
		/// </summary>
		public bool OnePagePerResponseInEdge { get; set; } = true;
		public bool CopyTotalRowsInBreaks { get; set; }
		public bool CopyTotalColumnInBreaks { get; set; }
		/// <summary>0: one block per calculation, 1: vertical, 2: horizontal.</summary>
		public int CalculationAlignment { get; set; } = 1;
		public bool OnePageForEveryThing { get; set; }
		public bool Transpose { get; set; }
		public bool GroupSuperposableQuestionInRows { get; set; }
	}

	public class MergeOptionsChart
	{
		public bool OnePagePerQuestionInRow { get; set; }
		public bool OnePagePerQuestionInColumn { get; set; }
		public bool Transpose { get; set; }
	}

	/// <summary>A header or footer of the result pages: left, center and right texts.</summary>
	public interface IMergeOptionsHeader
	{
		string Name { get; }
		string Left { get; }
		string Center { get; }
		string Right { get; }
	}

	public class MergeOptionsHeader : IMergeOptionsHeader
	{
		public string Name { get; set; }
		public string Left { get; set; }
		public string Center { get; set; }
		public string Right { get; set; }
	}

	public class MergeOptionsHeaders
	{
		/// <summary>
		/// The header and the footer start with empty texts, not null.
		/// </summary>
		public IMergeOptionsHeader Headers { get; set; } = MergeOptionsFactory.GetHeader("Header", "", "", "");
		public IMergeOptionsHeader Footers { get; set; } = MergeOptionsFactory.GetHeader("Footer", "", "", "");
		/// <summary>The text of the table's top left cell.</summary>
		public string TopLeft { get; set; } = string.Empty;
	}

	/// <summary>How the results of a cross-tab are laid out.</summary>
	public class MergeOptions
	{
		public MergeOptionsTotals Totals { get; set; } = new MergeOptionsTotals();
		public MergeOptionsCaptions Captions { get; set; } = new MergeOptionsCaptions();
		public MergeOptionsSuppressions Suppressions { get; set; } = new MergeOptionsSuppressions();
		public MergeOptionsSortings Sortings { get; set; } = new MergeOptionsSortings();
		public MergeOptionsBreaks Breaks { get; set; } = new MergeOptionsBreaks();
		public MergeOptionsChart Chart { get; set; } = new MergeOptionsChart();
		public MergeOptionsHeaders Headers { get; set; } = new MergeOptionsHeaders();
	}

	public static class MergeOptionsFactory
	{
		/// <summary>
		/// Values are stored as given; null texts stay null.
		/// </summary>
		public static IMergeOptionsHeader GetHeader(string Name, string Left, string Center, string Right)
		{
			return new MergeOptionsHeader { Name = Name, Left = Left, Center = Center, Right = Right };
		}
	}
}
