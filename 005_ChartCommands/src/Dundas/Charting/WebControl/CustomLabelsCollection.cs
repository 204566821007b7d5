using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using ChartCommands;

namespace Dundas.Charting.WebControl
{
	#region CustomLabelsCollection Class

	/// <summary>
	/// Legend items collection.
	/// </summary>
	[
	Description("Legend items collection.")
	]
	public class CustomLabelsCollection: IList
	{
		/// <summary>
		/// The list holds CustomLabel objects in insertion order, and generated labels follow the
		/// order of their positions.
		/// </summary>
		private ArrayList _content = new ArrayList();

        internal Axis OwnerAxis = null;

        /// <summary>
        /// Instances made with this constructor have a null OwnerAxis, so labels added through them
        /// get a null _axis.
        /// </summary>
        CustomLabelsCollection() { }

        /// <summary>
        /// Creates an instance of CustomLabelsCollection class.
        /// </summary>
        /// <param name="axis">The axis.</param>
        public CustomLabelsCollection(Axis axis)
        {
            this.OwnerAxis = axis;
        }

		/// <summary>
		/// Adds new item into the collection.
		/// </summary>
        /// <param name="fromPosition">Label from position.</param>
        /// <param name="toPosition">Label to position (or SpecialPosition if selected).</param>
        /// <param name="text">Label text.</param>
		/// <returns>Index of item added.</returns>
		public int Add(double fromPosition, double toPosition, string text)
		{
			// This overload uses row index 0 and no mark.
			CustomLabel insertLabel = new CustomLabel(fromPosition, toPosition, text, 0, LabelMark.None);
            // The label is linked to the owner axis before it enters the list, so every label
            // added here reports the same axis.
            insertLabel._axis = this.OwnerAxis;
			this.UpdateOrder();
			return _content.Add(insertLabel);
		}

        internal int AddFlaggedLabel(double fromPosition, double toPosition, string text, bool lastSubLabel)
        {
            CustomLabel insertLabel = new CustomLabel(fromPosition, toPosition, text, 0, LabelMark.None);
            // This works like the three-argument Add, but also stores the caller's _lastSubLabel
            // flag on the label.
            insertLabel._lastSubLabel = lastSubLabel;
            insertLabel._axis = this.OwnerAxis;
            this.UpdateOrder();
            return _content.Add(insertLabel);
        }

        /// <summary>
        /// Adds new item into the collection.
        /// </summary>
        /// <param name="fromPosition">Label from position.</param>
        /// <param name="toPosition">Label to position (or SpecialPosition if selected).</param>
        /// <param name="text">Label text.</param>
        /// <param name="row">Label row.</param>
        /// <param name="mark">Label mark.</param>
        /// <returns>Index of item added.</returns>
        public int Add(double fromPosition, double toPosition, string text, LabelRow row, LabelMark mark)
        {
            CustomLabel insertLabel = new CustomLabel(fromPosition, toPosition, text, row, mark);
            insertLabel._axis = this.OwnerAxis;
            this.UpdateOrder();
            return _content.Add(insertLabel);
        }

        /// <summary>
        /// Adds new item into the collection.
        /// </summary>
        /// <param name="fromPosition">Label from position.</param>
        /// <param name="toPosition">Label to position (or SpecialPosition if selected).</param>
        /// <param name="text">Label text.</param>
        /// <param name="rowIndex">Label row index.</param>
        /// <param name="mark">Label mark.</param>
        /// <returns>Index of item added.</returns>
        public int Add(double fromPosition, double toPosition, string text, int rowIndex, LabelMark mark)
        {
            CustomLabel insertLabel = new CustomLabel(fromPosition, toPosition, text, rowIndex, mark);
            insertLabel._axis = this.OwnerAxis;
            this.UpdateOrder();
            return _content.Add(insertLabel);
        }

        /// <summary>
        /// Adds new item into the collection.
        /// </summary>
        /// <param name="fromPosition">Label from position.</param>
        /// <param name="toPosition">Label to position (or SpecialPosition if selected).</param>
        /// <param name="text">Label text.</param>
        /// <param name="row">Label row.</param>
        /// <param name="mark">Label mark.</param>
        /// <param name="gridTick">Label tick mark.</param>
        /// <returns>Index of item added.</returns>
        public int Add(double fromPosition, double toPosition, string text, LabelRow row, LabelMark mark, GridTick gridTick)
        {
            CustomLabel insertLabel = new CustomLabel(fromPosition, toPosition, text, row, mark, gridTick);
            insertLabel._axis = this.OwnerAxis;
            this.UpdateOrder();
            return _content.Add(insertLabel);
        }

        /// <summary>
        /// Adds new item into the collection.
        /// </summary>
        /// <param name="fromPosition">Label from position.</param>
        /// <param name="toPosition">Label to position (or SpecialPosition if selected).</param>
        /// <param name="text">Label text.</param>
        /// <param name="rowIndex">Label row index.</param>
        /// <param name="mark">Label mark.</param>
        /// <param name="gridTick">Label tick mark.</param>
        /// <returns>Index of item added.</returns>
        public int Add(double fromPosition, double toPosition, string text, int rowIndex, LabelMark mark, GridTick gridTick)
        {
            CustomLabel insertLabel = new CustomLabel(fromPosition, toPosition, text, rowIndex, mark, gridTick);
            insertLabel._axis = this.OwnerAxis;
            this.UpdateOrder();
            return _content.Add(insertLabel);
        }

        /// <summary>
        /// Calculates and add labels into the collection.
        /// </summary>
        /// <param name="labelsStep">Labels to be placed within a given step.</param>
        /// <param name="intervalType">Is used to set the measurement unit (interval type) that Labels associated values are specified in.</param>
        /// <param name="min">Minimum label value.</param>
        /// <param name="max">Maximum label value.</param>
        /// <param name="format">Format string that specifies how values handle by custom labels.</param>
        /// <param name="row">Label row.</param>
        /// <param name="mark">Label mark.</param>
		public void Add(double labelsStep, DateTimeIntervalType intervalType, double min, double max, string format, LabelRow row, LabelMark mark)
        {
            // A LabelRow whose value is 0 maps to row index 0, and any other value maps to row
            // index 1.
            Add(labelsStep, intervalType, min, max, format, (int)row == 0 ? 0 : 1, mark);
        }

        /// <summary>
        /// Calculates and add labels into the collection.
        /// </summary>
        /// <param name="labelsStep">Labels to be placed within a given step.</param>
        /// <param name="intervalType">Is used to set the measurement unit (interval type) that Labels associated values are specified in.</param>
        /// <param name="min">Minimum label value.</param>
        /// <param name="max">Maximum label value.</param>
        /// <param name="format">Format string that specifies how values handle by custom labels.</param>
        /// <param name="rowIndex">Label row index.</param>
        /// <param name="mark">Label mark.</param>
        public void Add(double labelsStep, DateTimeIntervalType intervalType, double min, double max, string format, int rowIndex, LabelMark mark)
		{
			// When both bounds are 0.0 and the axis has its Minimum and Maximum set (not NaN), the
			// axis range is used instead. The overloads without min and max pass 0.0, 0.0 and rely
			// on this. If either axis bound is NaN, the range stays 0 to 0 and no labels are
			// added.
			if( min == 0.0 && max == 0.0 && OwnerAxis != null && !double.IsNaN(OwnerAxis.Minimum) && !double.IsNaN(OwnerAxis.Maximum) )
			{
				min = OwnerAxis.Minimum;
				max = OwnerAxis.Maximum;
			}
			// The bounds are put in order here, so passing min greater than max gives the same
			// labels.
			double start = Math.Min(min, max);
			double finish = Math.Max(min, max);
			double pos1 = start;
			double pos2 = 0;
			// Each pass moves pos1 to pos2; a step that does not move forward (zero, negative, or
			// under one month or year) ends the loop. On an empty range the loop body never runs,
			// and even an unsupported interval type adds nothing without throwing.
			while(pos1 < finish)
			{
				if(intervalType == DateTimeIntervalType.Number)
				{
					pos2 = pos1 + labelsStep;
				}
				else if(intervalType == DateTimeIntervalType.Milliseconds)
				{
					// For date interval types, positions are OLE Automation dates. They are
					// converted to DateTime so that calendar arithmetic applies, then converted
					// back.
					DateTime time = DateTime.FromOADate(pos1);
					DateTime time2 = time.AddMilliseconds(labelsStep);
					pos2 = time2.ToOADate();
				}
				else if(intervalType == DateTimeIntervalType.Seconds)
				{
					DateTime time = DateTime.FromOADate(pos1);
					DateTime time2 = time.AddSeconds(labelsStep);
					pos2 = time2.ToOADate();
				}
				else if(intervalType == DateTimeIntervalType.Minutes)
				{
					DateTime time = DateTime.FromOADate(pos1);
					DateTime time2 = time.AddMinutes(labelsStep);
					pos2 = time2.ToOADate();
				}
				else if(intervalType == DateTimeIntervalType.Hours)
				{
					DateTime time = DateTime.FromOADate(pos1);
					DateTime time2 = time.AddHours(labelsStep);
					pos2 = time2.ToOADate();
				}
				else if(intervalType == DateTimeIntervalType.Days)
				{
					DateTime time = DateTime.FromOADate(pos1);
					DateTime time2 = time.AddDays(labelsStep);
					pos2 = time2.ToOADate();
				}
				else if(intervalType == DateTimeIntervalType.Weeks)
				{
					DateTime time = DateTime.FromOADate(pos1);
					// A week is counted as 7 days, so a step of 2 adds 14 days.
					DateTime time2 = time.AddDays(7.0*labelsStep);
					pos2 = time2.ToOADate();
				}
				else if(intervalType == DateTimeIntervalType.Months)
				{
					DateTime time = DateTime.FromOADate(pos1);
					// The step is truncated to whole months. For example, 2.7 becomes 2, and any
					// step below 1 becomes 0, so pos2 would equal pos1.
					DateTime time2 = time.AddMonths((int)labelsStep);
					pos2 = time2.ToOADate();
				}
				else if(intervalType == DateTimeIntervalType.Years)
				{
					DateTime time = DateTime.FromOADate(pos1);
					// The step is truncated to whole years, the same way as for months.
					pos2 = time.AddYears((int)labelsStep).ToOADate();
				}
				else
				{
					// Any other interval type throws ArgumentException, with the type name added
					// in invariant culture.
					throw new ArgumentException(StringDecoder.Decode("ᒾᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒉᒲᓗᓝᓎᓛᓟᓊᓕᒉᒽᓢᓙᓎᒣᒉ") + intervalType.ToString(CultureInfo.InvariantCulture));
				}
				if(pos2 <= pos1)
				{
					break;
				}
				// The last label is clipped to the end of the range. For example, range 0 to 10
				// with step 3 gives 0-3, 3-6, 6-9 and 9-10.
				if(pos2 > finish)
				{
					pos2 = finish;
				}

                // The text is formatted from the label's midpoint; for 0 to 3 that value is 1.5.
                // Number steps format as Double and all other types as DateTime. OwnerAxis is
                // dereferenced here, so range generation needs an owner axis.
                string labelText = ValueConverter.FormatValue(OwnerAxis.chart, OwnerAxis, pos1 + (pos2 - pos1) / 2.0, format, intervalType == DateTimeIntervalType.Number ? (ChartValueTypes.Double) : (ChartValueTypes.DateTime), ChartElementType.AxisLabels);
				CustomLabel label = new CustomLabel(pos1, pos2, labelText, rowIndex, mark);
                label._axis = this.OwnerAxis;
				// Labels are added straight to the list rather than through Add, so each one is
				// linked to the axis on the line above.
				this._content.Add(label);
				pos1 = pos2;
			}
			this.UpdateOrder();
		}

        /// <summary>
        /// Calculates and add labels into the collection.
        /// </summary>
        /// <param name="labelsStep">Labels to be placed within a given step.</param>
        /// <param name="intervalType">Is used to set the measurement unit (interval type) that Labels associated values are specified in.</param>
        public void Add(double labelsStep, DateTimeIntervalType intervalType)
		{
            this.Add(labelsStep, intervalType, 0.0, 0.0, SR.Format, 0, LabelMark.None);
			this.UpdateOrder();
		}

        /// <summary>
        /// Calculates and add labels into the collection.
        /// </summary>
        /// <param name="labelsStep">Labels to be placed within a given step.</param>
        /// <param name="intervalType">Is used to set the measurement unit (interval type) that Labels associated values are specified in.</param>
        /// <param name="format">Format string that specifies how values handle by custom labels.</param>
        public void Add(double labelsStep, DateTimeIntervalType intervalType, string format)
		{
            this.Add(labelsStep, intervalType, 0.0, 0.0, format, 0, LabelMark.None);
			this.UpdateOrder();
		}

        /// <summary>
        /// Calculates and add labels into the collection.
        /// </summary>
        /// <param name="labelsStep">Labels to be placed within a given step.</param>
        /// <param name="intervalType">Is used to set the measurement unit (interval type) that Labels associated values are specified in.</param>
        /// <param name="format">Format string that specifies how values handle by custom labels.</param>
        /// <param name="row">Label row.</param>
        /// <param name="mark">Label mark.</param>
        public void Add(double labelsStep, DateTimeIntervalType intervalType, string format, LabelRow row, LabelMark mark)
        {
            this.Add(labelsStep, intervalType, 0.0, 0.0, format, row, mark);
            this.UpdateOrder();
        }

        /// <summary>
        /// Calculates and add labels into the collection.
        /// </summary>
        /// <param name="labelsStep">Labels to be placed within a given step.</param>
        /// <param name="intervalType">Is used to set the measurement unit (interval type) that Labels associated values are specified in.</param>
        /// <param name="format">Format string that specifies how values handle by custom labels.</param>
        /// <param name="rowIndex">Label row index.</param>
        /// <param name="mark">Label mark.</param>
        public void Add(double labelsStep, DateTimeIntervalType intervalType, string format, int rowIndex, LabelMark mark)
        {
            this.Add(labelsStep, intervalType, 0.0, 0.0, format, rowIndex, mark);
            this.UpdateOrder();
        }

		#region Collection methods and implementation

        /// <summary>
        /// Label.
        /// </summary>
		public CustomLabel this[int index]
		{
			get
			{
				return (CustomLabel)this._content[index];
			}
			set
			{
				// The value is stored as given, and _axis is not assigned here.
				this._content[index] = value;
				this.UpdateOrder();
			}
		}

		object IList.this[int index]
		{
			get
			{
				return _content[index];
			}
			set
			{
				// Unlike Add and Insert, this setter neither checks the type nor links the value
				// to the axis.
				_content[index] = value;
			}
		}

		/// <summary>
		/// Gets if the Items collection is of a fixed size.
		/// </summary>
		public bool IsFixedSize
		{
			// This is always false, because _content is a plain ArrayList created with the
			// collection.
			get { return _content.IsFixedSize; }
		}

		/// <summary>
		/// Gets if the Items collection is readonly.
		/// </summary>
		public bool IsReadOnly
		{
			// This is always false for the ArrayList held here.
			get { return _content.IsReadOnly; }
		}

		/// <summary>
		/// Clears the Items collection.
		/// </summary>
		public void Clear()
		{
			this._content.Clear();
			this.UpdateOrder();
		}

		/// <summary>
		/// Gets if the Items collection contains item with a specified value.
		/// </summary>
		/// <param name="value">The value to look for.</param>
		/// <returns>A boolean.</returns>
		public bool Contains(object value)
		{
			return _content.Contains(value);
		}

		/// <summary>
		/// Gets the index of item with a specified value.
		/// </summary>
		/// <param name="value">The value to look for.</param>
		/// <returns>An int.</returns>
		public int IndexOf(object value)
		{
			return _content.IndexOf(value);
		}

		/// <summary>
		/// Removes an item from the Items collection.
		/// </summary>
		/// <param name="value">The value to remove.</param>
		public void Remove(object value)
		{
			// Removing a value that is not in the list leaves it unchanged and does not throw.
			_content.Remove(value);
			this.UpdateOrder();
		}

		/// <summary>
		/// Removes an item at a specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public void RemoveAt(int index)
		{
			_content.RemoveAt(index);
			this.UpdateOrder();
		}

		/// <summary>
		/// Adds new item into the collection.
		/// </summary>
		/// <param name="value">A value of a new item.</param>
		/// <returns>Index of item added.</returns>
		public int Add(object value)
		{
            // Only CustomLabel instances are accepted. A null value also fails this test and
            // throws ArgumentException.
            if (!(value is CustomLabel))
                throw new ArgumentException(StringDecoder.Decode("ᒸᓋᓓᓎᓌᓝᒉᓝᓘᒉᓋᓎᒉᓊᓍᓍᓎᓍᒉᓒᓜᒉᓗᓘᓝᒉᓊᒉᒬᓞᓜᓝᓘᓖᒵᓊᓋᓎᓕᒉᓘᓋᓓᓎᓌᓝᒗ"));

            ((CustomLabel)value)._axis = this.OwnerAxis;
			this.UpdateOrder();
			// The returned index is the count before the add, because ArrayList appends at the
			// end.
			return _content.Add(value);
		}

		/// <summary>
		/// Inserts an item at a specified index.
        /// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value of an item.</param>
		public void Insert(int index, CustomLabel value)
		{
			// The cast selects the object overload, so this call does not recurse into itself.
			this.Insert(index, (object)value);
		}

		/// <summary>
		/// Inserts an item at a specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value of an item.</param>
        public void Insert(int index, object value)
		{
            // The same type rule as Add(object) applies, and null is rejected as well.
            if (!(value is CustomLabel))
                throw new ArgumentException(StringDecoder.Decode("ᒸᓋᓓᓎᓌᓝᒉᓝᓘᒉᓋᓎᒉᓒᓗᓜᓎᓛᓝᓎᓍᒉᓒᓜᒉᓗᓘᓝᒉᓊᒉᒬᓞᓜᓝᓘᓖᒵᓊᓋᓎᓕᒉᓘᓋᓓᓎᓌᓝᒗ"));

			((CustomLabel)value)._axis = this.OwnerAxis;
			// The label is linked to the axis before insertion, so if the index is out of range it
			// stays linked even though ArrayList throws.
			_content.Insert(index, value);
			this.UpdateOrder();
		}

		/// <summary>
		/// Gets the number of items in the Items collection.
		/// </summary>
		public int Count
		{
			get
			{
				return _content.Count;
			}
		}

		/// <summary>
		/// Gets if the Items collection is in a thread-safe mode.
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				// This is false, because the list is never wrapped with ArrayList.Synchronized.
				return _content.IsSynchronized;
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize Items collection.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return _content.SyncRoot;
			}
		}

		/// <summary>
		/// Copies Items collection into an array.
		/// </summary>
		/// <param name="index">An index in the array to copy to.</param>
		/// <param name="array">An array to copy to.</param>
		public void CopyTo(Array array, int index)
		{
			_content.CopyTo(array, index);
			this.UpdateOrder();
		}

		/// <summary>
		/// Gets items collection enumerator.
		/// </summary>
		/// <returns>An enumerator object.</returns>
		public IEnumerator GetEnumerator()
		{
			// If the list changes while this enumerator is in use, the next MoveNext throws
			// InvalidOperationException.
			return _content.GetEnumerator();
		}

		#endregion // End of Collection methods and implementation

		private void UpdateOrder()
        {
        }
    }
    #endregion // End of CustomLabelsCollection Class
}
