using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Dundas.Charting.WebControl.Utilities;
using ChartCommands;

namespace Dundas.Charting.WebControl
{



	/// <summary>
	/// CommandUIItem associates a command with an item in the chart's command UI.
	/// </summary>
	public class CommandUIItem : CommandElement{


		#region " Private Members "
		private Dundas.Charting.WebControl.Command	_command = null;
		/// <summary>
		/// A new item refers to the separator command by name until a real command is resolved.
		/// </summary>
		private	string								_commandName = ChartCommandType.Separator.ToString();
		private object								_ExtraData = null;
		private	string								_parameters = string.Empty;

		#endregion


		#region " Constructors "
		/// <summary>
		/// Constructor.
		/// </summary>
		public CommandUIItem()
		{
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="commandName">	The name of the command should be used. </param>
		/// <param name="parameters">	The optional parameter the command should be passed at execution.</param>
		public CommandUIItem(string commandName, string parameters)
		{
			this._commandName = commandName;
			this._parameters = parameters;
		}
		#endregion

		#region "Public Properties"


		/// <summary>
		/// Defines a specific Dundas.Charting.Command. The ChartUI will associate the command element with the CommandName property (following InitType.EndInit ).
		/// </summary>
		[Editor(typeof(ChartCommands.CommandEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("The Command to execute")]
		[RefreshProperties(RefreshProperties.All)]
		[SerializationVisibilityAttribute(SerializationVisibility.Hidden)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[Browsable(true)]
		public Dundas.Charting.WebControl.Command Command
		{
			get
			{
				return this._command;
			}
			set
			{
				// Compares references only, so reassigning the same instance leaves the name
				// alone. Setting null empties the name, which ResolveCommand then treats as "no
				// command".
				if((object)this._command != (object)value)
				{
					this._command = value;
					if(value != null)
						this._commandName = _command.ToString();
					else
						this._commandName = string.Empty;
				}
			}
		}
	
		/// <summary>
		/// The name used to associate the command; by default this is set to the same as the command name.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Description("The name of the command which defines which command to execute")]
		[Browsable(false)]
		public string CommandName
		{
			get
			{
				// While a command is bound, the name comes from the command itself, not the stored
				// field.
				if(_command != null)
					return this.Command.ToString();
				else
					return this._commandName;
			}
			set
			{
				// The name is stored first so ResolveCommand can look it up. When a command is
				// found, the Command setter replaces the stored name with that command's ToString.
				// If a bound command is replaced by null, the name becomes empty.
				this._commandName = value;
				this.ResolveCommand(); // this will set the _command prop to the command specified
			}
		}
	

		/// <summary>
		/// Gets information if CommandType property should be serialized.
		/// </summary>
		[Description("Gets information if CommandType property should be serialized.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeCommandName()
		{
			// The name is serialized only while the owning collection's dirty flag is set. Setting
			// Parameters sets that flag.
			return this.IsInCollection();
		}

		/// <summary>
		/// Resets the command name. Clears the command property.
		/// </summary>
		[Description("Resets the command name. Clears the command property.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetCommandName()
		{
			this._commandName = string.Empty;
		}

		/// <summary>
		/// The command parameter(s) used to execute this command.
		/// </summary>
		[DefaultValue("")]
		[Description("The command parameter(s) used to execute this command.")]
		public string Parameters
		{
			get{
				return this._parameters;
			}set{
				this._parameters = value;
				// Marks the owning collection dirty, which turns on serialization of CommandName
				// for the collection's items.
				this.SetInCollection(true);
			}
		}
	
		#endregion

		#region "Private Property Internals"

		/// <summary>
		/// Gets extra data.
		/// </summary>
		/// <returns>Extra data.</returns>
		internal object GetTag()
		{
			return this._ExtraData ;
		}
		/// <summary>
		/// Sets extra data.
		/// </summary>
		/// <param name="c">Extra data.</param>
		internal void SetTag(object c) 
		{
			this._ExtraData = c;
		}

		/// <summary>
		/// Gets the state flag of the collection holding this item.
		/// </summary>
		/// <returns>True if the item is in a collection whose flag is set; false otherwise.</returns>
		internal bool IsInCollection()
		{
			// A detached item always reports false.
			return this.Collection != null && this.Collection.IsDirty;
		}
		/// <summary>
		/// Sets the state flag of the collection holding this item.
		/// </summary>
		/// <param name="c">Flag state.</param>
		internal void SetInCollection(bool c) 
		{ 
			if(this.Collection != null)
				this.Collection.IsDirty = c;
		}
		#endregion


		#region " Internal MISC "

		/// <summary>
		/// CommandName string representation.
		/// </summary>
		/// <returns>CommandName string representation.</returns>
		public override string ToString()
		{
			return this.CommandName;
		}

	

		#endregion

		#region "Internal Command Message Processing"

		internal override void OnAdded()
		{
			// The base runs first so the item is attached when ApplyCommandName checks its parent.
			base.OnAdded ();
			this.ApplyCommandName();

		}
		internal override void OnRemove()
		{
			// Clearing the command also empties the stored name through the Command setter.
			this.Command = null;
			base.OnRemove ();
		}
		/// <summary>
		/// Internal notification of a command message. Can be used to hook into the events of the charting engine.
		/// </summary>
		/// <param name="msg">The CommandMessage enum representing the specific message (BeginInit, EndInit, CollectionChanged, etc.)</param>
		/// <param name="source">The source of the message (CommandCollection, other ChartNode objects)</param>
		/// <param name="parameters">Any necessary parameters to be passed along with the message</param>
		internal override void OnCommandMessage(Dundas.Charting.WebControl.CommandMessage msg, object source, object parameters)
		{
			base.OnCommandMessage (msg, source, parameters);
			switch (msg)
			{
				case CommandMessage.EndInit:
					// Names assigned during initialization are resolved again once initialization
					// ends.
					this.ApplyCommandName();
					break;
			}
		}

		#endregion


		#region "Private Methods"

		/// <summary>
		/// Updates the command reference based on the name. 
		/// </summary>
		internal void ResolveCommand()
		{
			// Without a ChartUI parent no lookup is possible, so the name is kept for OnAdded or
			// EndInit to resolve.
			if(!this.IsParentChartUI())
				return;
			if(this._commandName != string.Empty)
				this.Command = this.ChartUI.Commands.FindCommand(this._commandName);
			else
				this.Command = null;
		}

		/// <summary>
		/// Attempts to associate the CommandName property of the commandUIItem to a specific command.
		/// </summary>
		internal void ApplyCommandName()
		{
			
			if(!this.IsParentChartUI())
				return;
			// Goes through the CommandName setter to trigger ResolveCommand. An empty name is
			// skipped, so any bound command stays.
			if(this._commandName != string.Empty)
				CommandName = this._commandName;
		}

	
		#endregion

		#region " Type Editors "

		/// <summary>
		/// Converts commands to a list of command names.
		/// </summary>
		internal class CommandNameConverter : StringConverter
		{
			#region Methods

			/// <summary>
			/// Returns whether this object supports a standard set of values that can be picked from a list.
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
			/// <returns>
			/// True if GetStandardValues() should be called to find a common set of values the object supports; otherwise, false.
			/// </returns>
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			/// <summary>
			/// Returns whether the collection of standard values returned from GetStandardValues() is an exclusive list.
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
			/// <returns>
			/// True if the TypeConverter.StandardValuesCollection returned from GetStandardValues()  is an exhaustive list of possible values; otherwise, false if other values are possible.
			/// </returns>
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				// The property accepts only names of commands in the chart's command list.
				return true;
			}
			/// <summary>
			/// Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
			/// <returns>
			/// A TypeConverter.StandardValuesCollection that holds a standard set of valid values, or a null reference  if the data type does not support a standard set of values.
			/// </returns>
			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				System.Collections.ArrayList alValues = new System.Collections.ArrayList();
				if(context != null && context.Instance != null)
				{
					CommandUIItem cui = null;
					if(context.Instance is CommandUIItem)
						cui = (CommandUIItem)context.Instance;
					// With several items selected the grid passes an array. Its first item
					// supplies the command list.
					if(cui == null && context.Instance is System.Array)
					{
						Array arr = (Array)context.Instance;
						if(arr.Length > 0 && arr.GetValue(0) is CommandUIItem)
							cui = (CommandUIItem)arr.GetValue(0);
					}
					// A detached item gets an empty list.
					if(cui != null && ((IChartElement)cui).Parent != null)
					{
						ChartUI c = ((IChartElement)cui).Parent.Chart.ChartUI;
						foreach(Command command in c.Commands)
							alValues.Add(command.ToString());
					}
				}
				return new TypeConverter.StandardValuesCollection(alValues);
			}
	#endregion




		}
	#endregion

	}



}
