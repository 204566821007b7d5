/*
 * Describes cross-tab calculations read from AV_Calculations. Each Calculation holds three
 * sub-calculations indexed by eSubCalculationIndex. The main one carries the row's own code, and
 * the other two carry the codes stored in the TotalInRow and TotalInColumn columns.
 * CalculationFactory loads one calculation by code, or every row, and GetStandardCollection marks
 * all of them selected.
 */
using SyvonixCommon;
using SyvonixDAL;
using SyvonixSurvey;

namespace Analysis.XTab
{
	public enum eCalculationDisplayType
	{
		TableOnly = 0,
		ChartOnly = 1,
		BothTableAndChart = 2
	}

	/// <summary>Flat: on one question's responses; CrossTab: at the intersection of a row and a column.</summary>
	public enum eCalculationType
	{
		Flat = 0,
		CrossTab = 1
	}

	public enum eSubCalculationIndex
	{
		Main = 0,
		TotalInRow = 1,
		TotalInColumn = 2
	}

	/// <summary>The codes of the calculations (AV_Calculations) that the cross-tab engine knows.</summary>
	public static class eCalculationCode
	{
		public const int Count = 1;
		public const int ColumnPercent = 2;
		public const int RowPercent = 3;
		public const int TotalPercent = 4;
		/// <summary>The interviews that answered both questions.</summary>
		public const int Base = 9;
	}

	public interface ISubCalculation
	{
		int CalculationCode { get; set; }
		IItemProperties Properties { get; }
	}

	public class SubCalculation : ISubCalculation
	{
		public int CalculationCode { get; set; }
		public IItemProperties Properties { get; set; } = new ItemProperties();
	}

	public interface ICalculation
	{
		string Name { get; set; }
		/// <summary>The script of a calculation computed by script (see the cross-tab engine).</summary>
		string Script { get; set; }
		eCalculationDisplayType Display { get; set; }
		bool IsSelected { get; set; }
		bool IsTotalImplicit { get; set; }
		bool IsHidden { get; set; }
		bool IsRow { get; set; }
		bool IsColumn { get; set; }
		bool IsCrossTab { get; set; }
		ISubCalculation this[eSubCalculationIndex Index] { get; }
		eCalculationType GetCalculationType();
		string GetDisplayName();
	}

	public interface ICalculationCollection : IObjectCollection<ICalculation> { }

	public class CalculationCollection : ObjectCollection<ICalculation>, ICalculationCollection { }

	/// <summary>A calculation of a cross-tab (AV_Calculations).</summary>
	public class Calculation : ICalculation
	{
		/// <summary>
		/// The order must match eSubCalculationIndex (Main 0, TotalInRow 1, TotalInColumn 2),
		/// because the indexer casts the enum straight to an array index; any other value throws
		/// IndexOutOfRangeException.
		/// </summary>
		private readonly SubCalculation[] m_Subs = { new SubCalculation(), new SubCalculation(), new SubCalculation() };
		private eCalculationType m_Type;

		public Calculation(DbObjectComposite Row)
		{
			Name = Row.Name;
			Script = Row.GetString("Script");
			// The stored number is cast without a check, so a value other than 0 or 1 gives an
			// eCalculationType with no named member.
			m_Type = (eCalculationType)Row.GetInt("CalculationType");
			Display = (eCalculationDisplayType)Row.GetInt("Display");
			// The table's IsDefault column decides the initial selection.
			IsSelected = Row.GetBool("IsDefault");
			// Every calculation starts usable in rows, columns and at intersections, while
			// IsTotalImplicit and IsHidden start false.
			IsRow = IsColumn = IsCrossTab = true;
			// Row.Id is the CalculationCode column, so a row with code 2 gives
			// this[Main].CalculationCode == eCalculationCode.ColumnPercent.
			m_Subs[0].CalculationCode = Row.Id;
			m_Subs[1].CalculationCode = Row.GetInt("TotalInRow");
			m_Subs[2].CalculationCode = Row.GetInt("TotalInColumn");
		}

		public string Name { get; set; }
		public string Script { get; set; }
		public eCalculationDisplayType Display { get; set; }
		public bool IsSelected { get; set; }
		public bool IsTotalImplicit { get; set; }
		public bool IsHidden { get; set; }
		public bool IsRow { get; set; }
		public bool IsColumn { get; set; }
		public bool IsCrossTab { get; set; }

		public ISubCalculation this[eSubCalculationIndex Index]
		{
			get { return m_Subs[(int)Index]; }
		}

		public eCalculationType GetCalculationType() { return m_Type; }

		public string GetDisplayName() { return Name; }
	}

	public static class CalculationFactory
	{
		/// <summary>A new collection.</summary>
		public static ICalculationCollection GetCollection()
		{
			return new CalculationCollection();
		}

		/// <summary>The calculation of this code, null when there is none.</summary>
		public static ICalculation GetCalculation(int CalculationCode)
		{
			// Looked up by CalculationCode, with Name as the row's name column.
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Calculations", "CalculationCode", "Name", CalculationCode);
			return row == null ? null : new Calculation(row);
		}

		/// <summary>Every calculation, the default ones selected.</summary>
		public static ICalculationCollection GetDefaultCollection()
		{
			CalculationCollection c = new CalculationCollection();
			// No filter is passed, so rows are read unconditionally.
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Calculations", "CalculationCode", "Name", null))
				c.Add(new Calculation(row));
			return c;
		}

		/// <summary>Every calculation, each selected.</summary>
		public static ICalculationCollection GetStandardCollection()
		{
			ICalculationCollection c = GetDefaultCollection();
			// The collection was just loaded, so marking its items does not affect any other
			// collection.
			foreach (ICalculation calc in c) calc.IsSelected = true;
			return c;
		}
	}
}
