/*
 * Keeps a table of formula links for chart series. Each link ties a parent Series to a derived
 * formula series, together with a lowercased formula name and a parameter string. Links are
 * grouped in an ArrayList per parent series. Most lookups first prune parents and formula series
 * that are no longer in the chart. LoadLinks rebuilds links from pipe-separated strings by
 * resolving series names in the chart, and ExportLinks turns the links back into strings.
 */
using System;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	internal class FormulaRegistry
	{
		private ChartUI parentUI;
		/// <summary>
		/// Maps each parent Series to an ArrayList of FormulaLink. GetLinks creates the list on
		/// first lookup, so a key may hold an empty list.
		/// </summary>
		private System.Collections.Hashtable formulas;

		internal FormulaRegistry(ChartUI parent)
		{
			this.parentUI = parent;
			this.formulas = new System.Collections.Hashtable();
		}

		/// <summary>
		/// Returns the stored list itself, so AddLink and RemoveLink change the table by changing
		/// it. With inbRemove true, pruning runs over the whole table, not only fs.
		/// </summary>
		internal System.Collections.ArrayList GetLinks(Series fs, bool inbRemove)
		{
			//remove any series that may have been deleted
			if (inbRemove) RemoveDeletedSeries(fs);

			//look for formulas assoc'ted with fs
			if (this.formulas.ContainsKey(fs))
			{
				return (System.Collections.ArrayList) this.formulas[fs];
			}
			else
			{	//no formulas for fs
				System.Collections.ArrayList cRetval = new System.Collections.ArrayList();
				this.formulas.Add(fs, cRetval);
				return cRetval;
			}
		}

		/// <summary>
		/// associates a formula with a parent series
		/// </summary>
		internal void AddLink(Series fs, Series formulaSeries, string formulaTypeName, string strParameters)
		{
			// A valid link with the same name blocks the add, so a repeated name keeps the first
			// formula series and parameters.
			FormulaLink cFormula = FindValidLink(fs, formulaTypeName);

			if (cFormula == null)	//call get w/ remove = true to deal w/ deleted series
			{
				//none found- add new
				System.Collections.ArrayList cFormulas = GetLinks(fs, true);
				cFormulas.Add(new FormulaLink(fs, formulaSeries, formulaTypeName, strParameters));
			}
		}

		internal void RemoveLink(Series fs, string id)
		{
			FormulaLink cFormula = FindValidLink(fs, id);

			//remove the formula with this name
			if (cFormula != null)
			{
				System.Collections.ArrayList cFormulas = GetLinks(fs, true);
				cFormulas.Remove(cFormula);
			}
		}

		internal FormulaLink FindLinkByName(Series fs, string id)
		{
			System.Collections.ArrayList cFormulas = GetLinks(fs, false);

			foreach (FormulaLink cFormula in cFormulas)
				if (cFormula.FormulaName == id.ToLower()) return cFormula;

			return null;
		}

		/// <summary>
		/// formula names are unique, but SERIES may have dupliate names
		/// </summary>
		internal FormulaLink FindValidLink(Series fs, string id)
		{
			System.Collections.ArrayList cFormulas = GetLinks(fs, true);
			
			foreach (FormulaLink cFormula in cFormulas)
				if (cFormula.FormulaName == id.ToLower()) return (fs.aqk.Series.IndexOf(cFormula.FormulaSeries) != -1) ? cFormula : null;

			return null;
		}

		/// <summary>
		/// cleans up mem after series is removed
		/// </summary>
		private void RemoveDeletedSeries(Series fs)
		{
			Chart chParent = fs.aqk;

			//try and get it from serv provider if null
			if (chParent == null) chParent = fs.ka.GetService(typeof(Chart)) as Chart;

			System.Collections.ArrayList foFormulaOrs = null;
			System.Collections.ArrayList cXlXst = new System.Collections.ArrayList();

			// Parents no longer in the chart are only collected here and are removed after the
			// loop, because the Hashtable cannot change while its keys are enumerated.
			foreach(Series srParent in this.formulas.Keys)
				if (! chParent.Series.Contains(srParent))
					cXlXst.Add(srParent);
				else
				{
					foFormulaOrs = (System.Collections.ArrayList) this.formulas[srParent];
					System.Collections.ArrayList cXlXstObjects = new System.Collections.ArrayList();		// cannot remove object from collected while enumerating it 

					foreach(FormulaLink foFormulaOr in foFormulaOrs)
						if (! chParent.Series.Contains(foFormulaOr.FormulaSeries)) 
							cXlXstObjects.Add(foFormulaOr);

					foreach (FormulaLink cXlXstObj in cXlXstObjects)
						foFormulaOrs.Remove(cXlXstObj);
				}

			foreach (Series cXlXstOrs in cXlXst)
				this.formulas.Remove(cXlXstOrs);
		}

		internal FormulaLink FindLinkByCommand(Series fs, ChartCommandType id)
		{
			return FindValidLink(fs, id.ToString());
		}

		internal Series GetParentSeries(Series fs)
		{
			System.Collections.ArrayList cFormulas = null;
			System.Collections.ICollection cKeys = this.formulas.Keys;
			Series[] fsOrs = new Series[cKeys.Count];

			cKeys.CopyTo(fsOrs, 0);
			// Keys are copied first because pruning can remove keys from the table.
			for (int i = 0; i < fsOrs.Length; i++) RemoveDeletedSeries(fsOrs[i]);

			foreach(Series fsOr in this.formulas.Keys)
			{
				cFormulas = (System.Collections.ArrayList) this.formulas[fsOr];

				foreach (FormulaLink cFormula in cFormulas)
					if ((object) cFormula.FormulaSeries == (object) fs) return cFormula.ParentSeries;
			}

			return null;
		}

		internal string GetLinkParameters(Series fs)
		{
			System.Collections.ArrayList cFormulas = null;
			Series[] fsOrs = new Series[this.formulas.Count];

			this.formulas.Keys.CopyTo(fsOrs, 0);

			foreach(Series fsOr in fsOrs)
			{
				cFormulas = this.GetLinks(fsOr, true);

				foreach (FormulaLink cFormula in cFormulas)
					if ((object) cFormula.FormulaSeries == (object) fs) return cFormula.Parameters;
			}

			// Returns an empty string when fs is not the formula series of any link.
			return string.Empty;
		}

		internal bool HasLink(Series fs, string id)
		{
			return this.FindValidLink(fs, id) != null;
		}

		//path layout: parentseriesname|formulaseriesname|formulaname|params

		internal void LoadLinks(string[] fs)
		{
			Chart chParent = this.parentUI.a();

			// Entries that do not split into exactly four fields are skipped. Entries whose series
			// names are not found, where GetIndex gives -1, are also skipped. Through AddLink, a
			// repeated formula name for the same parent is ignored.
			if (fs.Length > 0)
			{
				foreach (string path in fs)
				{
					string[] fooPaths = path.Split('|');

					if (fooPaths.Length == 4)
					{
						int srIndex = chParent.Series.GetIndex(fooPaths[0]);
						int srSrIndex = chParent.Series.GetIndex(fooPaths[1]);

						if (srIndex != -1 && srSrIndex != -1) 							this.AddLink(chParent.Series[srIndex], chParent.Series[srSrIndex], fooPaths[2], fooPaths[3]);
					}
				}
			}
		}

		internal string[] ExportLinks()
		{
			System.Collections.ArrayList aPaths = new System.Collections.ArrayList();

			foreach (System.Collections.DictionaryEntry xFormula in this.formulas)
				foreach (FormulaLink cFormula in (System.Collections.ArrayList) xFormula.Value)
				{
					// Builds one string per link from the parent name, formula series name,
					// lowercased formula name and parameters, in that argument order.
					string path = string.Format(StringDecoder.Decode("ᓤᒙᓦᓥᓤᒚᓦᓥᓤᒛᓦᓥᓤᒜᓦ"), cFormula.ParentSeries.Name, cFormula.FormulaSeries.Name, cFormula.FormulaName, cFormula.Parameters);
					aPaths.Add(path);
				}

			return aPaths.ToArray(typeof(string)) as string[];
		}

		internal class FormulaLink
		{
			internal Series ParentSeries;
			internal Series FormulaSeries;
			internal string FormulaName = string.Empty;
			internal string Parameters = string.Empty;

			internal FormulaLink(Series parentSeries, Series formulaSeries, string formulaName, string parameters)
			{
				this.ParentSeries = parentSeries;
				this.FormulaSeries = formulaSeries;
				// Lowercasing here is what lets the lookups compare against id.ToLower(). A null
				// name throws.
				this.FormulaName = formulaName.ToLower();
				this.Parameters = parameters;
			}
		}



	}
}
