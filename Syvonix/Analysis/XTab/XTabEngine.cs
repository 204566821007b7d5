using System;
using System.Collections.Generic;
using SyvonixSurvey;

namespace Analysis.XTab
{
	/// <summary>
	/// The cross-tab engine: for each row response by each column response (one page per edge response), the calculations
	/// selected over the survey's interviews, filtered by the sub-population, universe, level and waves, weighted by the weighting.
	/// A question's own sub-population restricts that question's lines. The totals are those the settings show.
	/// </summary>
	public class XTab : IXTab
	{
		private readonly IXTabDefinition m_Definition;

		public XTab(IXTabDefinition Definition)
		{
			m_Definition = Definition;
			Results = new XTabResults();
		}

		public Exception LastException { get; private set; }
		public IXTabResults Results { get; private set; }

		/// <summary>One line or column of the table: a response (or a group, or the question's total).</summary>
		private class AxisItem
		{
			public string QuestionCaption;
			public string Caption;
			public bool IsTotal;
			/// <summary>The interview is counted in this line.</summary>
			public Func<Interview, bool> Match;
			/// <summary>The interview is in the base of this line's question.</summary>
			public Func<Interview, bool> Base;
		}

		public bool Execute()
		{
			LastException = null;
			// Cleared at each run. After a failure it holds the pages finished before the error.
			Results = new XTabResults();
			try
			{
				IXTabDefinition def = m_Definition;
				MergeOptions options = def.Settings.MergeOptions;
				InterviewSet set = new InterviewSet(def.SurveyId);

				// A filter that does not apply comes back null and is removed below. An interview
				// must pass all of the rest.
				List<Func<Interview, bool>> filters = new List<Func<Interview, bool>>
				{
					set.SubPopulationFilter(def.Properties.SubPopulationId),
					set.SubPopulationFilter(def.Properties.UniverseId),
					set.LevelFilter(def.Properties.LevelId)
				};
				if (def.Waves != null)
				{
					List<int> waves = new List<int>();
					foreach (IWave w in def.Waves) if (w.IsSelected) waves.Add(w.Id);
					// When Waves is set but none is selected, the list is empty and no interview
					// passes.
					filters.Add(i => waves.Contains(i.WaveId));
				}
				filters.RemoveAll(f => f == null);
				List<Interview> interviews = set.Interviews.FindAll(i => filters.TrueForAll(f => f(i)));
				Func<Interview, double> weight = set.Weights(def.Properties.WeightingId);

				List<AxisItem> rows = Axis(set, def.QuestionsInRow, options.Totals.Row);
				List<AxisItem> columns = Axis(set, def.QuestionsInColumn, options.Totals.Column);
				// One empty axis becomes a single total line over all interviews, so a rows-only
				// table has one column.
				if (rows.Count == 0 && columns.Count == 0) throw new Exception("error.noQuestionsDefined");
				if (rows.Count == 0) rows.Add(Everyone(options.Totals.Row.Caption));
				if (columns.Count == 0) columns.Add(Everyone(options.Totals.Column.Caption));

				// A chart template makes chart pages, which changes the calculations shown.
				eXTabResultType type = def.ChartTemplate != null ? eXTabResultType.Chart : eXTabResultType.Table;
				List<ICalculation> calculations = Calculations(def.Settings.Calculations, type);

				List<AxisItem> edges = Axis(set, def.QuestionsInEdge, options.Totals.Edge);
				// With no edge lines, or with the break off, there is one page over all the
				// filtered interviews.
				if (edges.Count == 0 || !options.Breaks.OnePagePerResponseInEdge)
					edges = new List<AxisItem> { def.QuestionsInEdge.Count == 0 ? null : Everyone(string.Empty) };

				string title = def.Title;
				// Example: rows Age and Sex with column Region give "Age, Sex by Region".
				if (string.IsNullOrEmpty(title)) title = Captions(def.QuestionsInRow) + (def.QuestionsInColumn.Count > 0 ? " by " + Captions(def.QuestionsInColumn) : string.Empty);

				foreach (AxisItem edge in edges)
				{
					// Each page counts only the interviews of its edge line.
					List<Interview> page = edge == null ? interviews : interviews.FindAll(i => edge.Match(i));
					XTabResultPage result = new XTabResultPage(type, def)
					{
						Title = edge == null || edge.Caption == string.Empty ? title : title + " - " + edge.Caption,
						TopLeft = options.Headers.TopLeft
					};
					foreach (AxisItem c in columns) result.Columns.Add(new XTabResultPage.Header { Question = c.QuestionCaption, Caption = c.Caption, IsTotal = c.IsTotal });
					// One line per row and calculation, rows outermost. 2 rows by 3 calculations
					// give 6 lines, each with one value per column.
					foreach (AxisItem r in rows)
						foreach (ICalculation calc in calculations)
						{
							XTabResultPage.Line line = new XTabResultPage.Line
							{
								Question = r.QuestionCaption, Caption = r.Caption, IsTotal = r.IsTotal,
								Calculation = calc.GetDisplayName(), Code = calc[eSubCalculationIndex.Main].CalculationCode
							};
							foreach (AxisItem c in columns) line.Values.Add(Cell(page, weight, r, c, calc));
							result.Lines.Add(line);
						}
					Results.Add(result);
				}
				// Places are set only once all pages exist, since each needs the page count (for
				// example 2 of 3).
				for (int n = 0; n < Results.Count; n++) ((XTabResultPage)Results[n]).SetPlace(n + 1, Results.Count);
				return true;
			}
			catch (Exception e)
			{
				LastException = e;
				return false;
			}
		}

		private static string Captions(IQuestionCollection Questions)
		{
			List<string> captions = new List<string>();
			foreach (IQuestion q in Questions) captions.Add(Caption(q));
			return string.Join(", ", captions);
		}

		private static string Caption(IQuestion Question)
		{
			return string.IsNullOrEmpty(Question.ShortCaption) ? Question.Shortcut : Question.ShortCaption;
		}

		private static AxisItem Everyone(string Caption)
		{
			return new AxisItem { QuestionCaption = string.Empty, Caption = Caption, IsTotal = true, Match = i => true, Base = i => true };
		}

		/// <summary>The lines of the questions: their selected responses (groups match any of their responses) and their total when shown.</summary>
		private static List<AxisItem> Axis(InterviewSet Set, IQuestionCollection Questions, IMergeOptionsTotal Total)
		{
			List<AxisItem> items = new List<AxisItem>();
			foreach (IQuestion q in Questions)
			{
				// Only closed questions have responses to make lines from. Any other question
				// fails the whole run.
				if (!q.IsClosed()) throw new Exception("error.expectedClosedQuestion");
				int id = q.Id;
				Func<Interview, bool> own = Set.SubPopulationFilter(q.Properties.SubPopulationId);
				// The question's base: interviews that answered it and belong to its own
				// sub-population, if it has one.
				Func<Interview, bool> inBase = i => i.Answered(id) && (own == null || own(i));
				List<AxisItem> responses = new List<AxisItem>();
				foreach (IResponse r in q.Responses)
				{
					if (!r.IsSelected) continue;
					List<string> codes = Codes(r);
					// Match requires the base too, so a question's own sub-population limits its
					// counts.
					responses.Add(new AxisItem { QuestionCaption = Caption(q), Caption = r.Caption, Base = inBase, Match = i => inBase(i) && codes.Exists(c => i.Has(id, c)) });
				}
				// The total line counts the whole base. It is built even when hidden, but added
				// only when visible.
				AxisItem total = new AxisItem { QuestionCaption = Caption(q), Caption = Total.Caption, IsTotal = true, Base = inBase, Match = inBase };
				if (Total.Visible && Total.ShowAtBeginning) items.Add(total);
				items.AddRange(responses);
				if (Total.Visible && !Total.ShowAtBeginning) items.Add(total);
			}
			return items;
		}

		private static List<string> Codes(IResponse Response)
		{
			List<string> codes = new List<string>();
			// A sub-group adds only the codes of its responses, at any depth. A group then matches
			// an interview that holds any of them.
			if (Response.Type != eResponseType.SubGroup) codes.Add(Response.EntryCode);
			foreach (IResponse sub in Response.Responses) codes.AddRange(Codes(sub));
			return codes;
		}

		/// <summary>The selected calculations shown on this type of page (all selected when none is); the count when none is selected.</summary>
		private static List<ICalculation> Calculations(ICalculationCollection All, eXTabResultType Type)
		{
			List<ICalculation> selected = new List<ICalculation>();
			foreach (ICalculation c in All) if (c.IsSelected && !c.IsHidden) selected.Add(c);
			List<ICalculation> shown = selected.FindAll(c => c.Display == eCalculationDisplayType.BothTableAndChart
				|| c.Display == (Type == eXTabResultType.Table ? eCalculationDisplayType.TableOnly : eCalculationDisplayType.ChartOnly));
			// Fallbacks: when no selected calculation suits this page type, all selected ones are
			// shown. With none selected, only the count is shown, if its row exists.
			if (shown.Count == 0) shown = selected;
			if (shown.Count == 0)
			{
				ICalculation count = CalculationFactory.GetCalculation(eCalculationCode.Count);
				if (count != null) shown.Add(count);
			}
			return shown;
		}

		private static double Cell(List<Interview> Interviews, Func<Interview, double> Weight, AxisItem Row, AxisItem Column, ICalculation Calculation)
		{
			// Weighted sums over the page: count is in both lines; colBase is in the column and in
			// the row question's base; rowBase is in the row and in the column question's base;
			// all is in both bases.
			double count = 0, colBase = 0, rowBase = 0, all = 0;
			foreach (Interview i in Interviews)
			{
				bool inRow = Row.Match(i), rowQuestion = Row.Base(i), inColumn = Column.Match(i), columnQuestion = Column.Base(i);
				double w = Weight(i);
				if (inRow && inColumn) count += w;
				if (rowQuestion && inColumn) colBase += w;
				if (inRow && columnQuestion) rowBase += w;
				if (rowQuestion && columnQuestion) all += w;
			}
			// Example: count 30 with colbase 120 gives colpct 25. A zero base gives 0 rather than
			// a division.
			Dictionary<string, double> values = new Dictionary<string, double>
			{
				{ "count", count }, { "colbase", colBase }, { "rowbase", rowBase }, { "base", all },
				{ "colpct", colBase == 0 ? 0 : count * 100 / colBase },
				{ "rowpct", rowBase == 0 ? 0 : count * 100 / rowBase },
				{ "totalpct", all == 0 ? 0 : count * 100 / all }
			};
			// A script takes precedence over the code. Its names are the keys above.
			if (!string.IsNullOrEmpty(Calculation.Script)) return new Formula(Calculation.Script).Evaluate(values);
			switch (Calculation[eSubCalculationIndex.Main].CalculationCode)
			{
				case eCalculationCode.ColumnPercent: return values["colpct"];
				case eCalculationCode.RowPercent: return values["rowpct"];
				case eCalculationCode.TotalPercent: return values["totalpct"];
				case eCalculationCode.Base: return all;
				// The Count code, and any code not listed, give the count.
				default: return count;
			}
		}
	}
}
