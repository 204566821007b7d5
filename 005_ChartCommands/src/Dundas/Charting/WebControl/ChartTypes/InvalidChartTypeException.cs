using System;

namespace Dundas.Charting.WebControl.ChartTypes
{
	#region Chart exceptions

    /// <summary>
    /// The exception that is thrown when the chart type is invalid.
    /// </summary>
    internal class InvalidChartTypeException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the InvalidChartTypeException class.
        /// </summary>
        public InvalidChartTypeException() : base() { }
        /// <summary>
        /// Initializes a new instance of the InvalidChartTypeException class.
        /// </summary>
        /// <param name="message">The message that indicates the reason for the exception.</param>
        public InvalidChartTypeException(string message) : base(message) { }
    }

	#endregion
}
