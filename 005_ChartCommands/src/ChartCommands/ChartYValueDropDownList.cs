/*
 * A checked list box that serves as a drop-down for picking data field names. When the control is
 * created, it lists the available member names and pre-checks those named in the current
 * comma-separated edit value. GetCheckedText joins the checked names back into one string. The
 * base class gets its names from the designer's data source through ChartImage.GetMemberNames.
 * ContextFieldCheckList overrides that to list the non-string fields that NonStringFieldConverter
 * reports for a type descriptor context.
 */
#region Using directives

using System;
using System.Collections;
using System.Windows.Forms;

using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Design;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using System.ComponentModel;

#endregion 

namespace ChartCommands
{
    #region FieldCheckList class

    internal class FieldCheckList : CheckedListBox
    {
        protected Chart ownerChart;
        /// <summary>
        /// Current property value; only a string value is used, as a comma-separated list of names
        /// to pre-check.
        /// </summary>
        protected object editValue;
        protected object instance;
        /// <summary>
        /// Passed on to ChartImage.GetMemberNames to choose which names it returns.
        /// </summary>
        protected bool usesYValue;

        #region constructor

        public FieldCheckList(Chart chart, object instance, object editValue, bool usedForYValue)
        {
            this.ownerChart = chart;
            this.instance = instance;
            this.editValue = editValue;
            this.usesYValue = usedForYValue;
            // This will help so that we do not need users to press "ESC" to exit the Drop-down box
            BorderStyle = System.Windows.Forms.BorderStyle.None;
        }
        #endregion

        #region overloaded members

        protected override void OnCreateControl()
        {
            InitControl();
        }
        #endregion

        #region methods

        /// <summary>
        /// Returns an empty list when there is no designer or it has no data source, so the list
        /// shows no items.
        /// </summary>
        internal virtual ArrayList GetMemberNames()
        {
            object source = null;
            if (DundasChartDesigner.controlDesigner != null)
                source = DundasChartDesigner.controlDesigner.GetDataSource();
            if (source != null)
                return ChartImage.GetMemberNames(source, usesYValue);
            return new ArrayList();
        }

        /// <summary>
        /// Method initializes control data
        /// </summary>
        private void InitControl()
        {
            // Stays null for a null or non-string edit value, so no item starts checked.
            string[] valueYmembers = null;

            // Get current value
            if (editValue != null && editValue is string)
            {
                string valuesString = (string)editValue;
                // For "High, Low" this gives "High" and " Low"; the Trim at the comparison below
                // lets " Low" still match "Low".
                valueYmembers = valuesString.Split(',');
            }

            // Get member names
            ArrayList memberNames = GetMemberNames();
            

            foreach (string memberName in memberNames)
            {
                bool select = false;
                if (valueYmembers != null)
                {
                    foreach (string val in valueYmembers)
                    {
                        if (memberName == val.Trim())
                            select = true;
                    }
                }

                // Each returned name becomes one item, checked if any trimmed part of the edit
                // value equals it exactly (case-sensitive).
                this.Items.Add(memberName, select);
            }
        }

        /// <summary>
        /// Joins the checked items in list order, not in the order of the original edit value;
        /// returns an empty string when nothing is checked.
        /// </summary>
        public string GetCheckedText()
        {
            string valuesString = String.Empty;
            foreach (object name in this.CheckedItems)
            {
                // The separator goes only between names, so for checked "A" and "B" the result is
                // "A", separator, "B".
                if (valuesString.Length > 0)
                    valuesString += StringDecoder.Decode("ᒕᒉ");
                valuesString += (string)name;
            }
            return valuesString;
        }
        #endregion
    }

    #endregion // FieldCheckList class

    #region ContextFieldCheckList class
    internal class ContextFieldCheckList : FieldCheckList 
    {
        private ITypeDescriptorContext m_context;

        #region constructor
        public ContextFieldCheckList(Chart chart, ITypeDescriptorContext context, object editValue, bool usedForYValue) 
            : base(chart, context.Instance, editValue, usedForYValue)
        {
            m_context = context;
            // Turns off automatic sizing for the drop-down list.
            AutoSize = false;
        }

        #endregion

        #region implementation
        /// <summary>
        /// Ignores the chart and designer data source and lists the standard values of
        /// NonStringFieldConverter for the stored context, so string-typed fields are left out.
        /// </summary>
        internal override ArrayList GetMemberNames() 
        {
            NonStringFieldConverter converter = new NonStringFieldConverter();
            TypeConverter.StandardValuesCollection va = converter.GetStandardValues(m_context);
            return new ArrayList(va);
        }

        #endregion
    }
    #endregion // ContextFieldCheckList
}
