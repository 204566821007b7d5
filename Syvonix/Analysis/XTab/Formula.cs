using System;
using System.Collections.Generic;
using System.Globalization;

namespace Analysis.XTab
{
	/// <summary>
	/// The script of a calculation: an arithmetic expression (+ - * / and brackets) on numbers and the cell's values
	/// count, colpct, rowpct, totalpct, colbase, rowbase, base.
	/// </summary>
	public class Formula
	{
		private readonly string m_Text;
		private int m_Pos;
		private IDictionary<string, double> m_Values;

		public Formula(string Text)
		{
			m_Text = Text ?? string.Empty;
		}

		public double Evaluate(IDictionary<string, double> Values)
		{
			// Reset so that one Formula can be evaluated again with other values.
			m_Pos = 0;
			m_Values = Values;
			double v = Sum();
			Skip();
			// Anything left after the expression, as in "count 2", is an error rather than being
			// ignored.
			if (m_Pos < m_Text.Length) throw new Exception("error.invalidCalculationScript");
			return v;
		}

		private void Skip() { while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos])) m_Pos++; }

		private bool Take(char c)
		{
			Skip();
			if (m_Pos < m_Text.Length && m_Text[m_Pos] == c) { m_Pos++; return true; }
			return false;
		}

		private double Sum()
		{
			double v = Product();
			while (true)
			{
				if (Take('+')) v += Product();
				else if (Take('-')) v -= Product();
				else return v;
			}
		}

		private double Product()
		{
			double v = Factor();
			while (true)
			{
				if (Take('*')) v *= Factor();
				else if (Take('/')) { double d = Factor(); v = d == 0 ? 0 : v / d; }
				else return v;
			}
		}

		private double Factor()
		{
			if (Take('-')) return -Factor();
			if (Take('('))
			{
				double v = Sum();
				if (!Take(')')) throw new Exception("error.invalidCalculationScript");
				return v;
			}
			Skip();
			int start = m_Pos;
			if (m_Pos < m_Text.Length && char.IsLetter(m_Text[m_Pos]))
			{
				while (m_Pos < m_Text.Length && char.IsLetterOrDigit(m_Text[m_Pos])) m_Pos++;
				double value;
				// Names are lower-cased before lookup, so Count and COUNT both match. The keys of
				// Values must therefore be lower case.
				if (!m_Values.TryGetValue(m_Text.Substring(start, m_Pos - start).ToLower(), out value)) throw new Exception("error.invalidCalculationScript");
				return value;
			}
			while (m_Pos < m_Text.Length && (char.IsDigit(m_Text[m_Pos]) || m_Text[m_Pos] == '.')) m_Pos++;
			double number;
			if (!double.TryParse(m_Text.Substring(start, m_Pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				throw new Exception("error.invalidCalculationScript");
			return number;
		}
	}
}
