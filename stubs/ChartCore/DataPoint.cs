// Stand-in for the chart engine's core (DataPoint, DataPointCollection): it keeps the model its callers set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dundas.Charting.WebControl
{
	public partial class DataPoint
	{
		public double XValue;
		public string AxisLabel = "";
		public double[] YValues = new double[1];
		public string CustomAttributes = "";

		/// <summary>A custom attribute of this point ("Name=value" pairs split by ','), or null.</summary>
		public string GetCustomAttribute(string name)
		{
			foreach (string pair in CustomAttributes.Split(','))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && pair.Substring(0, eq).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
					return pair.Substring(eq + 1).Trim();
			}
			return null;
		}
	}

	public partial class DataPointCollection : List<DataPoint>
	{
		/// <summary>Replaces the points by one a value: X from xValue (text becomes the label), Y from each yValues.</summary>
		public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
		{
			Clear();
			var ys = new List<IEnumerator>();
			foreach (IEnumerable y in yValues)
				ys.Add(y.GetEnumerator());
			foreach (object x in xValue)
			{
				var point = new DataPoint { YValues = new double[ys.Count] };
				if (x is string || x == null)
				{
					point.AxisLabel = (string)x ?? "";
					point.XValue = Count + 1;
				}
				else
					point.XValue = Convert.ToDouble(x);
				for (int i = 0; i < ys.Count; i++)
					if (ys[i].MoveNext())
						point.YValues[i] = Convert.ToDouble(ys[i].Current);
				Add(point);
			}
		}
	}
}
