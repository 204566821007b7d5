// Stand-in for the chart engine's formula side: the base of a formula module (FormulaBase), the formula
// registry that holds the modules by name and hands a formula to the module that computes it, and the
// data manipulator's entry that runs a formula by name from an input series into an output series.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Dundas.Charting.WebControl
{
	/// <summary>A formula module: computes the formulas it knows from arrays of X values and Y values.</summary>
	internal abstract class FormulaBase
	{
		protected const string _ERRMSG1 = "Wrong number of input arrays: the formula takes";
		protected const string _ERRMSG2 = "array of X values and one array of Y values.";

		public abstract string Name { get; }

		/// <summary>Sets outputValues to null when the module does not know formulaName.</summary>
		public abstract void Formula(string formulaName, double[][] inputValues, out double[][] outputValues,
			string[] parameterList, string[] extraParameterList, out string[][] outLabels);

		/// <summary>Each of the numOfYValues Y arrays must hold as many values as the X array.</summary>
		internal void CheckNumOfValues(double[][] inputValues, int numOfYValues)
		{
			for (int i = 1; i <= numOfYValues; i++)
				if (inputValues[i].Length != inputValues[0].Length)
					throw new ArgumentException("The formula needs as many Y values as X values.");
		}
	}

	public partial class DataManipulator
	{
		readonly Formulas.FormulaRegistry formulaRegistry = new Formulas.FormulaRegistry();

		/// <summary>
		/// Runs the formula named formulaName (its module found by the formula registry) on inputSeries
		/// ("Name" or "Name:Y2") and puts the result into outputSeries ("Name"), which is made if missing.
		/// </summary>
		public void FormulaFinancial(string formulaName, string parameters, string inputSeries, string outputSeries)
		{
			string[] input = inputSeries.Split(':');
			Series source = chart.Series[input[0].Trim()];
			int y = input.Length > 1 && input[1].Trim().Length > 1 ? int.Parse(input[1].Trim().Substring(1), CultureInfo.InvariantCulture) - 1 : 0;
			var values = new double[2][] { new double[source.Points.Count], new double[source.Points.Count] };
			for (int i = 0; i < source.Points.Count; i++)
			{
				values[0][i] = source.Points[i].XValue;
				values[1][i] = source.Points[i].YValues[y];
			}
			double[][] output = formulaRegistry.Compute(formulaName, values,
				string.IsNullOrEmpty(parameters) ? new string[0] : parameters.Split(','), new string[0]);
			string name = outputSeries.Split(':')[0].Trim();
			Series target = chart.Series.GetIndex(name) >= 0 ? chart.Series[name] : chart.Series.Add(name);
			target.Points.Clear();
			for (int i = 0; i < output[0].Length; i++)
				target.Points.Add(new DataPoint(output[0][i], output[1][i]));
		}
	}
}

namespace Dundas.Charting.WebControl.Formulas
{
	/// <summary>The formula modules by name.</summary>
	internal class FormulaRegistry
	{
		readonly Dictionary<string, FormulaBase> modules = new Dictionary<string, FormulaBase>(StringComparer.OrdinalIgnoreCase);

		internal FormulaRegistry()
		{
			Register(new ChartCommands.CumulativeFormulas());
		}

		internal void Register(FormulaBase module) { modules[module.Name] = module; }

		internal FormulaBase GetModule(string name) { return modules[name]; }

		/// <summary>Hands the formula to each module in turn; the first that knows it computes it.</summary>
		internal double[][] Compute(string formulaName, double[][] inputValues, string[] parameters, string[] extraParameters)
		{
			foreach (FormulaBase module in modules.Values)
			{
				double[][] output;
				string[][] labels;
				module.Formula(formulaName, inputValues, out output, parameters, extraParameters, out labels);
				if (output != null)
					return output;
			}
			throw new ArgumentException("No formula module knows the formula '" + formulaName + "'.");
		}
	}
}
