using System;
using System.Globalization;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
    /// <summary>
    /// CumulativeFormulas class is responsible for Cumulative Sums
    /// and Cumulative Percent Sums formulas
    /// </summary>
    internal class CumulativeFormulas : FormulaBase
    {
        /// <summary>
        /// Gets formula name.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get
            {
                return (StringDecoder.Decode("ᒰᓎᓗᓎᓛᓊᓕᒉᒯᓘᓛᓖᓞᓕᓊᓜ"));
            }
        }//Name

        /// <summary>
        /// Returns computes Cumulative Sums. The method calculates 
        /// cumulative sums of all values before a specified value. 
        /// </summary>
        /// <param name="inputValue">2 arrays of values: X values, Y values</param>
        /// <param name="outputValue">Resulting set of values</param>
        /// <param name="parameters">Formula parameters.</param>
        private void CSumFormula(double[][] inputValue, out double[][] outputValue, string[] parameters, string[] extraParameters)
        {
            // Both formulas take exactly two input arrays, X values first and Y values second; any
            // other count is rejected before the arrays are touched.
            if (inputValue.Length != 2)
            {
                throw (new ArgumentException(_ERRMSG1 + StringDecoder.Decode("ᒉᓘᓗᓎᒉ") + _ERRMSG2));
            }

            // Check values
            this.CheckNumOfValues(inputValue, 1);

            // Copy values
            outputValue = new double[2][];
            // Output arrays are sized from the input, so an empty series yields two empty arrays
            // and the loop below never runs.
            outputValue[0] = new double[inputValue[0].Length];
            outputValue[1] = new double[inputValue[1].Length];

            // The loop is bounded by the X array length; if the Y array is shorter, an
            // IndexOutOfRangeException is raised and Formula rethrows it as
            // InvalidOperationException.
            for (int indx = 0; indx < inputValue[0].Length; indx++)
            {
                // X values pass through unchanged so each running total stays aligned with its
                // original point.
                outputValue[0][indx] = inputValue[0][indx];

                // Copy value if first point
                if (indx == 0)
                {
                    outputValue[1][indx] = inputValue[1][indx];
                }
                else
                {
                    // Each output is the current Y plus the previous output, e.g. Y values 2, 3, 5
                    // give 2, 5, 10.
                    outputValue[1][indx] = inputValue[1][indx] + outputValue[1][indx - 1];
                }
            }
        }

        /// <summary>
        /// Returns computes Cumulative Percent Sums. The method calculates 
        /// the cumulative percent sums of all values before the specific value. 
        /// </summary>
        /// <param name="inputValue">2 arrays of values: X values, Y values</param>
        /// <param name="outputValue">Resulting set of values</param>
        /// <param name="parameters">Formula parameters.</param>
        private void CPSumFormula(double[][] inputValue, out double[][] outputValue, string[] parameters, string[] extraParameters)
        {
            if (inputValue.Length != 2)
            {
                throw (new ArgumentException(_ERRMSG1 + StringDecoder.Decode("ᒉᓘᓗᓎᒉ") + _ERRMSG2));
            }

            // Check values
            this.CheckNumOfValues(inputValue, 1);

            // Copy values
            outputValue = new double[2][];
            outputValue[0] = new double[inputValue[0].Length];
            outputValue[1] = new double[inputValue[1].Length];

            // Calculate sum total
            double sumTotal = default(double);
            // The grand total must be known before any percentage can be computed, so it takes a
            // separate pass over all Y values before the main loop.
            for (int index = 0; index < inputValue[0].Length; index++)
            {
                sumTotal += inputValue[1][index];
            }

            // Calculate cumulative percent values
            for (int indx = 0; indx < inputValue[0].Length; indx++)
            {
                outputValue[0][indx] = inputValue[0][indx];

                // Copy value if first point
                if (indx == 0)
                {
                    // A zero total makes this double division give infinity or NaN rather than
                    // throwing, so such values flow into the output.
                    outputValue[1][indx] = inputValue[1][indx] / sumTotal * 100.0;
                }
                else
                {
                    // The running percentage accumulates share by share, e.g. Y values 2, 3, 5
                    // with total 10 give 20, 50, 100; the last point reaches 100 only up to
                    // floating-point rounding.
                    outputValue[1][indx] = (inputValue[1][indx] / sumTotal * 100.0) + outputValue[1][indx - 1];
                }
            }
        }

        /// <summary>
        /// General function for computations.
        /// </summary>
        /// <param name="formulaName">Formula name</param>
        /// <param name="inputValues">3-Dimensional array of all values</param>
        /// <param name="outputValues">OutputValues parameter</param>
        /// <param name="parameterList">All parameters</param>
        /// <param name="extraParameterList">Extra parameters</param>
        /// <param name="outLabels">Extra resultant label array</param>
        public override void Formula(
           string formulaName,
           double[][] inputValues,
           out double[][] outputValues,
           string[] parameterList,
           string[] extraParameterList,
           out string[][] outLabels)
        {
            // Assigned before the try block because out parameters must be set on every path,
            // including when an exception is thrown.
            outputValues = null;

            // This functions cannot return labels so outLabels should be null
            outLabels = null;

            // Convert formula name to the uppercase
            string newFormulaName = formulaName.ToUpper(CultureInfo.InvariantCulture);

            // Convert index and overflow errors into invalid operation exceptions
            try
            {

                // Calls appropriate computation function
                if (newFormulaName == StringDecoder.Decode("ᒻᒾᒷᒲᒷᒰᒽᒸᒽᒪᒵ"))
                {
                    this.CSumFormula(inputValues, out outputValues, parameterList, extraParameterList);
                }
                else if (newFormulaName == StringDecoder.Decode("ᒻᒾᒷᒲᒷᒰᒪᒿᒮᒻᒪᒰᒮ"))
                {
                    this.CPSumFormula(inputValues, out outputValues, parameterList, extraParameterList);
                }
                else
                {
                    // An unrecognized formula name produces null output instead of an exception.
                    outputValues = null;
                }
            }
            catch (IndexOutOfRangeException)
            {
                // Invalid operatiaon exception
                throw (new InvalidOperationException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᒹᓎᓛᓒᓘᓍᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓏᓘᓛᒉᓝᓑᓎᒉ") + newFormulaName + StringDecoder.Decode("ᒉᓏᓘᓛᓖᓞᓕᓊᒗᒉᒲᓗᓌᓛᓎᓊᓜᓎᒉᓝᓑᓎᒉᓗᓞᓖᓋᓎᓛᒉᓘᓏᒉᓍᓊᓝᓊᒉᓙᓘᓒᓗᓝᓜᒕᒉᓘᓛᒉᓍᓎᓌᓛᓎᓊᓜᓎᒉᓝᓑᓎᒉᒹᓎᓛᓒᓘᓍᒗ")));
            }
            catch (OverflowException)
            {
                // Overflow exception
                throw (new InvalidOperationException(StringDecoder.Decode("ᒽᓑᓎᓛᓎᒉᓊᓛᓎᒉᓗᓘᓝᒉᓎᓗᓘᓞᓐᓑᒉᓍᓊᓝᓊᒉᓙᓘᓒᓗᓝᓜᒉᓝᓘᒉᓊᓙᓙᓕᓢᒉᓝᓑᓎᒉ") + newFormulaName + StringDecoder.Decode("ᒉᓏᓘᓛᓖᓞᓕᓊᒗᒉᒲᓗᓌᓛᓎᓊᓜᓎᒉᓝᓑᓎᒉᓗᓞᓖᓋᓎᓛᒉᓘᓏᒉᓍᓊᓝᓊᒉᓙᓘᓒᓗᓝᓜᒕᒉᓘᓛᒉᓍᓎᓌᓛᓎᓊᓜᓎᒉᓝᓑᓎᒉᒹᓎᓛᓒᓘᓍᒗ")));
            }

        }
    }
}
