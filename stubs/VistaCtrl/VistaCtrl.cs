// Stand-in for the COM analysis control's type library (SYVONIXVISTACTRLLib) and for the analysis
// server it connects to, neither of which can be had here. Only the types and members that
// 004_CrossTabXample calls. Init does not connect to IPAddress:ServerPort: it reads the survey named
// by FilePath from the plain-text file <FilePath>.txt beside the program (its format is described
// at the top of 004_CrossTabXample/EXEN.txt), and DoTables counts that survey's interviews.
// No sub-populations, universes, weightings or levels: tables are of the whole sample, unweighted;
// totals count the interviews that gave any response of the question.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace SYVONIXVISTACTRLLib
{
	public class Analyse
	{
		public string IPAddress;
		public int ServerPort;
		public string FilePath;
		public int UserId;

		class Question
		{
			public int Id, Type;
			public string Caption;
			public List<int> ResponseIds = new List<int>();
			public List<string> Responses = new List<string>();
		}

		List<Question> questions;
		// One interview a row: question id -> the response ids given.
		List<Dictionary<int, int[]>> interviews;

		/// <summary>Opens the survey; 0 when done, 1 when there is no such survey.</summary>
		public short Init()
		{
			string path = Path.Combine(Path.GetDirectoryName(typeof(Analyse).Assembly.Location), FilePath + ".txt");
			if (!File.Exists(path))
				return 1;
			questions = new List<Question>();
			interviews = new List<Dictionary<int, int[]>>();
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.TrimEnd('\r').Split('\t');
				if (f[0] == "Q")
					questions.Add(new Question { Id = int.Parse(f[1]), Type = int.Parse(f[2]), Caption = f[3] });
				else if (f[0] == "R")
				{
					questions[questions.Count - 1].ResponseIds.Add(int.Parse(f[1]));
					questions[questions.Count - 1].Responses.Add(f[2]);
				}
				else if (f[0] == "I")
					interviews.Add(f.Skip(1).Select(a => a.Split('=')).ToDictionary(a => int.Parse(a[0]), a => a[1].Split(',').Select(int.Parse).ToArray()));
			}
			return 0;
		}

		public void GetQuestionList(out object count, out object names, out object ids, out object types)
		{
			count = questions.Count;
			names = questions.Select(q => (object)q.Caption).ToArray();
			ids = questions.Select(q => (object)q.Id).ToArray();
			types = questions.Select(q => (object)q.Type).ToArray();
		}

		/// <summary>The responses of the question at position nQuestion of GetQuestionList.</summary>
		public void GetResponseListWithoutCount(int nQuestion, out object count, out object responses, out object responseIds)
		{
			Question q = questions[nQuestion];
			count = q.ResponseIds.Count;
			responses = q.Responses.Cast<object>().ToArray();
			responseIds = q.ResponseIds.Cast<object>().ToArray();
		}

		/// <summary>One table a calculation: code 100 counts the interviews for each row response by each
		/// column response, code 0 for each response of the one question; 2 when the definition does not fit the code.</summary>
		public short DoTables(CrossTabDef def, out object tables)
		{
			tables = null;
			List<ProfileQuestion> rows = def.Rows.Questions, cols = def.Columns.Questions;
			var result = new List<object>();
			foreach (Calculation calc in def.Calculations)
			{
				int code = calc.Subs[1].nCalcCode;
				if (!(code == 100 && rows.Count == 1 && cols.Count == 1) && !(code == 0 && rows.Count + cols.Count == 1))
					return 2;
				result.Add(Count(rows.FirstOrDefault(), cols.FirstOrDefault(), calc));
			}
			tables = result.ToArray();
			return 0;
		}

		// An axis item: its caption and the question position and response ids an interview must match
		// (no question: every interview). A total matches any response of the question.
		class AxisItem { public string Caption; public int Question = -1; public int[] Ids; }

		List<AxisItem> Axis(ProfileQuestion q, Calculation calc, int total)
		{
			if (q == null)
				return new List<AxisItem> { new AxisItem { Caption = calc.strCaption } };
			var items = q.Items.Select(i => new AxisItem { Caption = i.strCaption, Question = q.nQuestion, Ids = new[] { i.lResponseId } }).ToList();
			if (total != 0)
				items.Add(new AxisItem { Caption = "Total", Question = q.nQuestion, Ids = q.Items.Select(i => i.lResponseId).ToArray() });
			return items;
		}

		bool Matches(Dictionary<int, int[]> interview, AxisItem item)
		{
			return item.Question < 0 || (interview.TryGetValue(questions[item.Question].Id, out int[] given) && given.Any(item.Ids.Contains));
		}

		CrossTab Count(ProfileQuestion row, ProfileQuestion col, Calculation calc)
		{
			List<AxisItem> rowItems = Axis(row, calc, calc.isTotalRow), colItems = Axis(col, calc, calc.isTotalColumn);
			int top = col == null ? 0 : 1;
			var table = new CrossTab { cells = new CrossTabCell[top + 1 + rowItems.Count, 1 + colItems.Count] };
			if (col != null)
			{
				table.cells[0, 0] = CrossTabCell.Caption("");
				table.cells[0, 1] = CrossTabCell.Caption(col.strCaption);
				table.cells[0, 1].nCol = colItems.Count;
			}
			table.cells[top, 0] = CrossTabCell.Caption(row == null ? "" : row.strCaption);
			for (int c = 0; c < colItems.Count; c++)
				table.cells[top, c + 1] = CrossTabCell.Caption(colItems[c].Caption);
			for (int r = 0; r < rowItems.Count; r++)
			{
				table.cells[top + 1 + r, 0] = CrossTabCell.Caption(rowItems[r].Caption);
				for (int c = 0; c < colItems.Count; c++)
					table.cells[top + 1 + r, c + 1] = new CrossTabCell { dValue = interviews.Count(i => Matches(i, rowItems[r]) && Matches(i, colItems[c])) };
			}
			return table;
		}
	}

	public class AnalyseClass : Analyse { }

	public class CrossTabDef
	{
		public Profile Rows = new Profile();
		public Profile Columns = new Profile();
		public List<Calculation> Calculations = new List<Calculation>();
		public Lswu lswuDefault = new Lswu();
		public MergeOptions MergeOptions = new MergeOptions();
	}

	public class CrossTabDefClass : CrossTabDef { }

	public class Profile
	{
		public List<ProfileQuestion> Questions = new List<ProfileQuestion>();
	}

	/// <summary>Level, sub-population, weighting and universe of a definition (kept, not applied).</summary>
	public class Lswu
	{
		public int lSubPopulationId, lUniverseId, lWeightingId, nLevel;
	}

	public class MergeOptions
	{
		public int isBreakAccordingToLayout;
	}

	public class MergeOptionsClass : MergeOptions { }

	public class ProfileQuestion
	{
		/// <summary>Position of the question in GetQuestionList.</summary>
		public int nQuestion;
		public string strCaption;
		public List<ProfileItem> Items = new List<ProfileItem>();
	}

	public class ProfileQuestionClass : ProfileQuestion { }

	public class ProfileItem
	{
		public int lResponseId;
		public string strCaption;
	}

	public class ProfileItemClass : ProfileItem { }

	public class Calculation
	{
		public CalculationSubs Subs = new CalculationSubs();
		public string strCaption;
		public int isTotalImplicit, isTotalRow, isTotalColumn, isCrossTab;
	}

	public class CalculationClass : Calculation { }

	/// <summary>The sub-calculations of a calculation, counted from 1.</summary>
	public class CalculationSubs
	{
		readonly SubCalculation[] subs = { new SubCalculation() };
		public SubCalculation this[int index] { get { return subs[index - 1]; } }
	}

	public class SubCalculation
	{
		public int nCalcCode;
	}

	public class CrossTab
	{
		internal CrossTabCell[,] cells;
		public int Rows { get { return cells.GetLength(0); } }
		public int Cols { get { return cells.GetLength(1); } }

		/// <summary>The cell at (row, col); null where a cell to its left spans over it.</summary>
		public void GetCell(int row, int col, out CrossTabCell cell)
		{
			cell = cells[row, col];
		}

		public void CreateXML(string path, MergeOptions options)
		{
			using (XmlWriter w = XmlWriter.Create(path, new XmlWriterSettings { Indent = true }))
			{
				w.WriteStartElement("CrossTab");
				for (int r = 0; r < Rows; r++)
				{
					w.WriteStartElement("Row");
					for (int c = 0; c < Cols; c++)
					{
						CrossTabCell cell = cells[r, c];
						if (cell == null)
							continue;
						w.WriteStartElement(cell.IsCaption() != 0 ? "Caption" : "Value");
						w.WriteAttributeString("col", c.ToString());
						if (cell.nCol > 1)
							w.WriteAttributeString("span", cell.nCol.ToString());
						w.WriteString(cell.IsCaption() != 0 ? cell.strCaption : cell.dValue.ToString(CultureInfo.InvariantCulture));
						w.WriteEndElement();
					}
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
		}
	}

	public class CrossTabCell
	{
		public double dValue;
		public string strCaption;
		/// <summary>Number of columns the cell spans.</summary>
		public int nCol = 1;
		bool caption;

		internal static CrossTabCell Caption(string text)
		{
			return new CrossTabCell { strCaption = text, caption = true };
		}

		public int IsCaption()
		{
			return caption ? 1 : 0;
		}
	}
}
