/*
 * Renders a numeric input box with an increase and a decrease image button in a small table, plus
 * a client script object that receives the bounds, decimal count and step. Every setting lives in
 * ViewState and falls back to a fixed default when unset. Render rebuilds the child controls on
 * each call, then either hands the script to the attached chart's callback manager or writes it
 * inline after the markup. On postback, LoadPostData compares the posted text with the current
 * Value and stores a parsed number when they differ; ASP.NET then calls RaisePostDataChangedEvent,
 * which raises TextChanged.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Web.SessionState;
using System.Globalization;
using Dundas.Charting.WebControl;
using ChartCommands;

namespace Dundas.Charting.WebControl.Ajax {
	/// <summary>
	/// A WebForms Numeric Editor that renders in a specific format.
	/// </summary>
	[
	DefaultProperty("Value"), 
	ToolboxData("<{0}:DundasNumericEditor runat=server></{0}:DundasNumericEditor>")
	]
	internal class DundasNumericEditor : System.Web.UI.WebControls.WebControl, IPostBackDataHandler {

        #region Events Region

		/// <summary>
		/// Occurs when the text has changed.
		/// </summary>
		[
		Category("Action"),
		Description("Handles OnTextChanged event")
		]
		public event EventHandler TextChanged
		{
			add
			{
				// Handlers go into the control's shared Events list under the static key, so
				// OnTextChanged must look them up with that same key.
				this.Events.AddHandler( EventTextChanged, value );
			}
			remove
			{
				this.Events.RemoveHandler( EventTextChanged, value );
			}
		}


		/// <summary>
		/// Raises the TextChanged event.
		/// </summary>
		protected virtual void OnTextChanged(EventArgs e)
		{
			// The lookup yields the combined delegate of every added handler, or null when none
			// were added, hence the check before invoking.
			EventHandler eventHandler = (EventHandler)this.Events[EventTextChanged];
			if (eventHandler != null) eventHandler.Invoke(this, e);
		}

        #endregion // Events Region

        #region Plot Methods Region

		/// <summary>
		/// Used only as an identity key into Events; one object is shared by all instances and is
		/// created once in the static constructor.
		/// </summary>
		private static readonly Object EventTextChanged;

		/// <summary>
		/// Not kept in ViewState, so it must be set again on every request; when null, Render
		/// writes its script inline instead of using callback output.
		/// </summary>
		private Chart chart;

		static DundasNumericEditor()
		{
			EventTextChanged = new Object();
		}


		/// <summary>
		/// Initializes a new instance of the Editor class.
		/// </summary>
		public DundasNumericEditor() : base(HtmlTextWriterTag.Div) {
		}

        #endregion // Plot Methods Region
        #region Properties Region

		/// <summary>
		/// Returns 0.0 until a value has been set or posted; the getter casts the stored object
		/// back to double.
		/// </summary>
		[
		Category("Appearance"),
		Description("The text of this editor."),
		DefaultValue(0.0)
		]
		public double Value
		{
			get
			{
				if(this.ViewState["Value"] != null)
					return (double)this.ViewState["Value"];

				return 0.0;
			}
			set
			{
				this.ViewState["Value"] = value;
			}
		}

		/// <summary>
		/// Rendered into a hidden input beside the text box.
		/// </summary>
		[
		Category("Appearance"),
		Description("The tag of this editor."),
		DefaultValue("")
		]
		public string Tag
		{
			get
			{
				if(this.ViewState["tag"] != null)
					return (string)this.ViewState["tag"];

				return string.Empty;
			}
			set
			{
				this.ViewState["tag"] = value;
			}
		}

		/// <summary>
		/// Copied to the input's MaxLength on each render; 10 when unset.
		/// </summary>
		[
		Category("Appearance"),
		Description("The text of this editor."),
		Bindable(true, BindingDirection.TwoWay),
		DefaultValue(10),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public virtual int MaxLength 
		{
			get 
			{
				if(this.ViewState["MaxLength"] != null)
					return (int)this.ViewState["MaxLength"];

				return 10;
			}
			set 
			{
				this.ViewState["MaxLength"] = value;
			}
		}

		/// <summary>
		/// Passed to the input's Size; 0 when unset.
		/// </summary>
		[
		Category("Appearance"),
		Description("The text of this editor."),
		DefaultValue(0),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public virtual int Columns
		{
			get 
			{
				if(this.ViewState["Columns"] != null)
					return (int)this.ViewState["Columns"];

				return 0;
			}
			set 
			{
				this.ViewState["Columns"] = value;
			}
		}

		/// <summary>
		/// Passed to the client script; 2 when unset.
		/// </summary>
		[
		Category("Appearance"),
		Description("The text of this editor."),
		Bindable(true, BindingDirection.TwoWay),
		DefaultValue(2),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public virtual int Decimals
		{
			get 
			{
				if(this.ViewState["Decimals"] != null)
					return (int)this.ViewState["Decimals"];

				return 2;
			}
			set
			{
				this.ViewState["Decimals"] = value;
			}
		}

		/// <summary>
		/// NaN when unset; Render then sends a fixed decoded text in place of a number, so NaN
		/// stands for no upper bound.
		/// </summary>
		[
		Category("Appearance"),
		Description("The text of this editor."),
		Bindable(true, BindingDirection.TwoWay),
		DefaultValue(double.NaN),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public virtual double MaxValue
		{
			get 
			{
				if(this.ViewState["MaxValue"] != null)
					return (double)this.ViewState["MaxValue"];

				return double.NaN;
			}
			set
			{
				this.ViewState["MaxValue"] = value;
			}
		}

		/// <summary>
		/// NaN when unset; handled like MaxValue, standing for no lower bound.
		/// </summary>
		[
		Category("Appearance"),
		Description("The text of this editor."),
		Bindable(true, BindingDirection.TwoWay),
		DefaultValue(double.NaN),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public virtual double MinValue 
		{
			get 
			{
				if(this.ViewState["MinValue"] != null) 
					return (double)this.ViewState["MinValue"];

				return double.NaN;
			}
			set 
			{
				this.ViewState["MinValue"] = value;
			}
		}


		/// <summary>
		/// Step passed to the client script; 1.0 when unset.
		/// </summary>
		[
		Category("Appearance"),
		Description("The text of this editor."),
		Bindable(true, BindingDirection.TwoWay),
		DefaultValue(1.0),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public virtual double IncrementBy
		{
			get 
			{
				if(this.ViewState["IncrementBy"] != null) 
					return (double)this.ViewState["IncrementBy"];

				return 1.0;
			}
			set 
			{
				this.ViewState["IncrementBy"] = value;
			}
		}

        /// <summary>
        /// The chart to which this editor is attached.
        /// </summary>
        internal Chart Chart
        {
            get { return chart; }
            set { chart = value; }
        }

        #endregion // Properties Region

        #region Preview and Render Methods Region

		protected override void Render(HtmlTextWriter output) {

			// Suffixed client id that the inline input and button handlers pass to the client
			// script.
			string editorId = this.ClientID + StringDecoder.Decode("ᓈᒿᓊᓕᓒᓍᓊᓝᓘᓛ");

			// Clear controls
            Controls.Clear();

			Table	maintable = new Table();
            // The outer table takes the control's own style, so styles set on the editor show on
            // the table rather than on a wrapping div.
            maintable.ControlStyle.CopyFrom(ControlStyle);
            maintable.Width = new Unit(10, UnitType.Pixel);
			maintable.CellPadding = 0;
			maintable.CellSpacing = 2;
			Controls.Add(maintable);
			// The added style entry is written only when this looked-up entry is empty, so a value
			// copied from ControlStyle is kept.
			if(maintable.Style[StringDecoder.Decode("ᓋᓘᓛᓍᓎᓛᒖᓜᓝᓢᓕᓎ")] == string.Empty)
				maintable.Style[StringDecoder.Decode("ᓋᓘᓛᓍᓎᓛ")] =
						StringDecoder.Decode("ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓐᓊᓒᓗᓜᓋᓘᓛᓘᒤ");
			maintable.Style[StringDecoder.Decode("ᓠᓑᓒᓝᓎᒖᓜᓙᓊᓌᓎ")] = StringDecoder.Decode("ᓗᓘᓠᓛᓊᓙ");
			
			TableRow	mtr = new TableRow();
			maintable.Rows.Add(mtr);
			TableCell mtc1 = new TableCell();
			mtr.Cells.Add(mtc1);


			HtmlInputHidden	ht = new HtmlInputHidden();
			ht.ID = ID + StringDecoder.Decode("ᒿᓊᓕᓞᓎᒽᓊᓐ");
			ht.Value = Tag;
			mtc1.Controls.Add(ht);

			HtmlInputText TextBox = new HtmlInputText();
			TextBox.ID = ID + "Value";
			// The shown text uses the invariant culture, the same format LoadPostData compares
			// against.
			TextBox.Value = this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			TextBox.MaxLength = this.MaxLength;
			TextBox.Size = this.Columns;
			TextBox.Attributes["onkeypress"] = StringDecoder.Decode("ᓛᓎᓝᓞᓛᓗᒉᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓗᒮᓍᓒᓝᒴᓎᓢᒑᓎᓟᓎᓗᓝᒕᒉ") + editorId + StringDecoder.Decode("ᒒᒤ");
			TextBox.Attributes[StringDecoder.Decode("ᓘᓗᓋᓕᓞᓛ")] = StringDecoder.Decode("ᓛᓎᓝᓞᓛᓗᒉᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓗᒮᓍᓒᓝᒬᓑᓎᓌᓔᒑ") + editorId + StringDecoder.Decode("ᒒᒤ");
			
			// Runs after the handlers above are set, so a matching "on" attribute on the control
			// replaces the built-in handler.
			foreach(string att in this.Attributes.Keys) {
				if(att.StartsWith("on"))
					TextBox.Attributes[att] = this.Attributes[att];
			}
			
			TextBox.Attributes["class"] = this.CssClass;
			// A disabled editor still renders its buttons; only the input is disabled here.
			TextBox.Disabled			= !this.Enabled;

			mtc1.Controls.Add(TextBox);

			TableCell mtc2 = new TableCell();
			mtr.Cells.Add(mtc2);
			mtc2.HorizontalAlign = HorizontalAlign.Left;
			mtc2.VerticalAlign = VerticalAlign.Middle;
			mtc2.Style[StringDecoder.Decode("ᓟᓎᓛᓝᓒᓌᓊᓕᒖᓊᓕᓒᓐᓗ")]  = StringDecoder.Decode("ᓖᓒᓍᓍᓕᓎ");
			


			Table bt = new Table();
			mtc2.Controls.Add(bt);
			bt.CellPadding = 0;
			bt.CellSpacing = 0;
			
			TableRow tr1 = new TableRow();
			bt.Rows.Add(tr1);
			
			TableCell tc1 = new TableCell();
			tc1.VerticalAlign = VerticalAlign.Top;
			tc1.Style[StringDecoder.Decode("ᓋᓘᓛᓍᓎᓛ")] = StringDecoder.Decode("ᓛᓒᓍᓐᓎᒉᒚᓙᓡᒉᓐᓊᓒᓗᓜᓋᓘᓛᓘ");
            tr1.Cells.Add(tc1);

			HtmlImage IncreaseButton = new HtmlImage();
			IncreaseButton.Alt = "";
			IncreaseButton.Style[StringDecoder.Decode("ᓖᓊᓛᓐᓒᓗᒖᓋᓘᓝᓝᓘᓖ")] = StringDecoder.Decode("ᒛᓙᓡ");
            // The image URL comes from the chart's HTTP handler and takes the chart, which may be
            // null at this point.
            IncreaseButton.Src = ChartHttpHandler.GetResourceAsUrl(
                StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᓊᓞᓙᒗᓐᓒᓏ"), chart
            );
			// Both buttons call the same client function with editorId and a flag; only the flag
			// differs between increase and decrease.
			IncreaseButton.Attributes["onclick"] = StringDecoder.Decode("ᓛᓎᓝᓞᓛᓗᒉᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓗᒮᓍᓒᓝᒲᓗᓌᒑ") + editorId + StringDecoder.Decode("ᒕᒉᓝᓛᓞᓎᒒᒤ");
			tc1.Controls.Add(IncreaseButton);

			TableRow tr2 = new TableRow();
			bt.Rows.Add(tr2);

			TableCell tc2 = new TableCell();
			tr2.Cells.Add(tc2);
			tc2.VerticalAlign = VerticalAlign.Bottom;
			tc2.Style[StringDecoder.Decode("ᓋᓘᓛᓍᓎᓛ")] = StringDecoder.Decode("ᓛᓒᓍᓐᓎᒉᒚᓙᓡᒉᓐᓊᓒᓗᓜᓋᓘᓛᓘ");
			
			HtmlImage DecreaseButton = new HtmlImage();
			DecreaseButton.Attributes["alt"] = "";
			DecreaseButton.Style[StringDecoder.Decode("ᓖᓊᓛᓐᓒᓗᒖᓝᓘᓙ")] = StringDecoder.Decode("ᒛᓙᓡ");
            DecreaseButton.Src = ChartHttpHandler.GetResourceAsUrl(
                StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᓊᓍᓘᓠᓗᒗᓐᓒᓏ"), chart
            );
			DecreaseButton.Attributes["onclick"] = StringDecoder.Decode("ᓛᓎᓝᓞᓛᓗᒉᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓗᒮᓍᓒᓝᒲᓗᓌᒑ") + editorId + StringDecoder.Decode("ᒕᒉᓏᓊᓕᓜᓎᒒᒤ");
			tc2.Controls.Add(DecreaseButton);
			
			// Only the table is written here; the script below follows it, or goes into callback
			// output when a chart is attached.
			maintable.RenderControl(output);

			// The invariant separator matches the invariant formatting used for the numbers below,
			// so the client always gets the same separator whatever the server culture.
			string sep	= System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;

			string s	= StringDecoder.Decode("ᓎᓕᓎᓖᓎᓗᓝᒷᓊᓖᓎᒣᒐᓤᒙᓦᒐᒕᒉᓍᓎᓕᓒᓖᓒᓝᓎᓛᒉᒣᒉᒐᓤᒚᓦᒐᒕᒉᓖᓊᓡᒉᒣᒉᓤᒛᓦᒕᒉᓖᓒᓗᒣᒉᓤᒜᓦᒕᒉᓍᓎᓌᓒᓖᓊᓕᓜᒣᒉᓤᒝᓦᒕᒉᓒᓗᓌᓛᓎᓖᓎᓗᓝᒣᒉᓤᒞᓦ");
			// The template is filled with six arguments in this order: input client id, separator,
			// max, min, decimals and step. With MaxValue 100 the third argument is "100"; with NaN
			// it is the fixed decoded text.
			string scriptString = 
				string.Format(s, 
					this.ClientID + "Value" ,
					sep,
					(!double.IsNaN(this.MaxValue) ? this.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture) : StringDecoder.Decode("ᒷᓞᓖᓋᓎᓛᒗᒷᓊᒷ")),
					(!double.IsNaN(this.MinValue) ? this.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture) : StringDecoder.Decode("ᒷᓞᓖᓋᓎᓛᒗᒷᓊᒷ")),
					this.Decimals,
					this.IncrementBy.ToString(System.Globalization.CultureInfo.InvariantCulture)
					);
			
			// Wraps the filled script in a statement keyed by ClientID, so each editor on the page
			// gets its own client object.
			string str = StringDecoder.Decode("ᓠᓒᓗᓍᓘᓠᒗ") + this.ClientID + StringDecoder.Decode("ᓈᒿᓊᓕᓒᓍᓊᓝᓘᓛᒉᒦᒉᓤ") + scriptString + StringDecoder.Decode("ᓦ");

            // Inside a chart callback, the script goes out through the callback manager.
            if (chart != null)
            {
                chart.CallbackManager.AddCallbackOutput(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), str);
            }
            else
            {
                // Without a chart, the script is emitted as an inline script block right after the
                // table.
                output.Write(
                    StringDecoder.Decode("ᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒧ") + str +
                    StringDecoder.Decode("ᒥᒘᓜᓌᓛᓒᓙᓝᒧ")
                );
            }
		}

        #endregion // Preview and Render Methods Region
        #region IPostBackDataHandler Members

		/// <summary>
		/// Runs before RaisePostDataChangedEvent; its return value decides whether that call
		/// happens.
		/// </summary>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string pres = this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			// Null when the key was not posted; Equals then fails and TryParse of null returns
			// false, so Value stays the same.
			string post = postCollection[postDataKey];

            // The posted text is compared ordinally with Value.ToString(), which uses the invariant
            // culture, and any difference is parsed with the invariant culture. Returning true
            // makes ASP.NET call RaisePostDataChangedEvent, so TextChanged fires only when the
            // text differs.
            if (!pres.Equals(post, System.StringComparison.Ordinal)) 
			{
				// Value changes only here and through the setter. Text that cannot be read as a
				// number keeps the old value.
				double parsed;
				// Float with AllowThousands accepts "1,000" as 1000 and "1e3" as 1000 under the
				// invariant culture.
				if (!double.TryParse(post, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out parsed))
					return false;
				// A text-only difference still counts as a change: Value 2.5 formats as "2.5", a
				// post of "2.50" differs, parses to 2.5, and TextChanged fires.
				this.Value = parsed;
				return true;
			}
			return false;

		}

		/// <summary>
		/// Called by ASP.NET only after LoadPostData returned true.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent() {
			OnTextChanged(System.EventArgs.Empty);
		}

        #endregion
    }
}
