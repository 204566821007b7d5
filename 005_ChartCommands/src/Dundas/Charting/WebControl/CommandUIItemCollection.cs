using System;
using Dundas.Charting.WebControl;
using ChartCommands;


namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// Strongly-typed collection of Dundas.Charting.WebControl.CommandUIItem.
	/// </summary>
	public class CommandUIItemCollection : CommandElementCollection
	{
		/// <summary>
		/// True between BeginInit and EndInit. OnInsert reads it to clear the collection before the
		/// first insert.
		/// </summary>
		private bool _isInitializing = false;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parent">Parent object</param>
		internal CommandUIItemCollection(IChartElement parent) : base(parent)
		{
	
		}

		#region "Collection Methods"

		/// <summary>
		/// Gets or Sets an individual command element (by index) in the command collection.
		/// </summary>
		public CommandUIItem this[int index]
		{
			get { return (CommandUIItem) List[index]; }
			set
			{
				List[index] = value;
			}
		}

		#region " Add "

		/// <summary>
		/// Add a command to the collection.
		/// </summary>
		/// <param name="value">The command to add.</param>
		/// <returns>The added command.</returns>
		public int Add(Command value)
		{
			// The item keeps only the name and parameters. Its Command reference is resolved by
			// the item once it has a ChartUI parent.
			return List.Add(new CommandUIItem(value.Name, string.Empty));
		}
		/// <summary>
		/// Add a command to the collection.
		/// </summary>
		/// <param name="value">The command to add.</param>
		/// <param name="param">The string parameters that will be used when the command is executed.</param>
		/// <returns></returns>
		public int Add(Command value,string param)
		{
			return List.Add(new CommandUIItem (value.Name, param));
		}
		/// <summary>
		/// Add a command to the collection.
		/// </summary>
		/// <param name="value">The command to add.</param>
		/// <returns>The added command.</returns>
		public int Add(CommandUIItem value)
		{
			return List.Add(value);
		}
		#endregion

		#region " IndexOf "

		/// <summary>
		/// Gets the index of a command (by name).
		/// </summary>
		/// <param name="value">Name of the command</param>
		/// <returns>The index of the command in the collection.</returns>
		public int IndexOf(Command value)
		{
			int index = 0;
			foreach(CommandUIItem cui in this.List)
			{
				// Matches by name and returns the first hit. Returns -1 when nothing matches.
				if(cui.CommandName == value.Name)
					return index;
				index ++;
			}
			return -1;
		}
		/// <summary>
		/// Gets the index of a command (by value).
		/// </summary>
		/// <param name="value">Value of the command</param>
		/// <returns>The index of the command in the collection.</returns>
		public int IndexOf(CommandUIItem value)
		{
			return List.IndexOf(value);
		}

		#endregion

		#region " Insert "
		/// <summary>
		/// Inserts a command at the specified index.
		/// </summary>
		/// <param name="index">Index to insert the command into.</param>
		/// <param name="value">The command to insert.</param>
		public void Insert(int index, Command value)
		{
			List.Insert(index, new CommandUIItem (value.Name, string.Empty));
		}
		/// <summary>
		/// Inserts a command at the specified index.
		/// </summary>
		/// <param name="index">Index to insert the command into.</param>
		/// <param name="value">The command to insert.</param>
		/// <param name="param">The command parameters used when executing the command.</param>
		public void Insert(int index, Command value, string param)
		{
			List.Insert(index, new CommandUIItem (value.Name, param));
		}
		/// <summary>
		/// Inserts a command at the specified index.
		/// </summary>
		/// <param name="index">Index to insert the command into.</param>
		/// <param name="value">The command to insert.</param>
		public void Insert(int index, CommandUIItem value)
		{
			List.Insert(index, value);
		}
		#endregion

		#region " Remove "

		/// <summary>
		/// Removes a command from the collection.
		/// </summary>
		/// <param name="value">The command to remove.</param>
		public void Remove(Command value)
		{
			int index = 0;
			foreach(CommandUIItem cui in this.List)
			{
				if(cui.CommandName == value.Name)
				{
					// Only the first match is removed. The break also ends enumeration before the
					// changed list could be enumerated again.
					List.RemoveAt(index);
					break;
				}
				index ++;
			}
		
		}
		/// <summary>
		/// Removes a command from the collection.
		/// </summary>
		/// <param name="value">The command to remove.</param>
		public void Remove(CommandUIItem value)
		{
			List.Remove(value);
		}
		#endregion

		#region " Contains "

		/// <summary>
		/// Gets if the item is in the collection.
		/// </summary>
		/// <param name="value">The item to look for.</param>
		/// <returns>True if the item is in the collection.</returns>
		public bool Contains(CommandUIItem value)
		{
			return List.Contains(value);
		}
		#endregion

		#endregion

		#region " Internal Command Message Processing "

		/// <summary>
		/// Internal notification of a command message. Can be used to hook into the events of the charting engine.
		/// </summary>
		/// <param name="msg">The CommandMessage enum representing the specific message (BeginInit, EndInit, CollectionChanged, etc.)</param>
		/// <param name="sender">The sender of the message (CommandCollection, other ChartNode objects)</param>
		/// <param name="parameters">Any necessary parameters to be passed along with the message</param>
		internal override void OnCommandMessage(CommandMessage msg, object sender, object parameters)
		{
			base.OnCommandMessage (msg,sender,parameters);
			switch (msg)
			{
				case CommandMessage.BeginInit:
					this._isInitializing = true;
					break;
				case CommandMessage.EndInit:
					this._isInitializing = false;
					break;
				case CommandMessage.CommandElementRemoved: // remove the items that refer to the removed command
					if(sender is Command)
					{
						Command command  = (Command)sender;
						// Matches are gathered first and removed afterwards, because removing
						// inside the foreach would change the list being enumerated. Every item
						// bound to that command instance is removed.
						System.Collections.ArrayList alRemove = new  System.Collections.ArrayList();
						foreach(CommandUIItem commandUIItem in this)
						{
							if((object)commandUIItem.Command == (object)command )
								alRemove.Add(commandUIItem);
						}
						foreach(CommandUIItem commandUIItem in alRemove) 
							this.Remove(commandUIItem);
					}
					break;
				case CommandMessage.CommandElementAdded: // to sync the Command Elements under the ChartCommands node to the ones under ChartCommandUICollection (mainly to make sure it's in for the designer)
					if(sender is Command)
					{
						Command command = (Command)sender;
						// parameters must be a boxed bool. Any other value throws here.
						bool bIsStandardCommand = (bool)parameters;
						bool bShouldAddUI = (this.IsParentChartUI() && this.GetDirectParentNode().GetIChartType().ShouldAddNewCommands());
						// New entries are added only for non-standard commands, only when the
						// chart type allows it, and never for commands whose collection belongs to
						// another command.
						if(bShouldAddUI && bIsStandardCommand == false && (!(((IChartElement)command.Collection).Parent is Command)))
						{
							CommandUIItem cui = new CommandUIItem(command.Name, string.Empty);
							this.Add(cui);
						}
					}
					break;
			}

		}
		#endregion

		#region "Protected / Internal Member Overrides"

		internal override void EndEdit()
		{

		}

		/// <summary>
		/// Called when inserting a new command element. 
		/// </summary>
		/// <param name="index">The index to insert the element at.</param>
		/// <param name="value">The value of the object to insert.</param>

		protected override void OnInsert(int index, object value)
		{
			// when initializing outside a chart, the collection is cleared before the first insert.
			if(!this.IsParentChartUI() && this._isInitializing)
			{
				// The flag is cleared so later inserts in the same initialization keep the items
				// already added.
				this.Clear();
				this._isInitializing =false;
			}
			base.OnInsert (index, value);
		}

		#endregion
		#region "Event Processing"

		protected override void OnValidate(object value)
		{
			// Only non-null CommandUIItem values are accepted, so the casts in the indexer and the
			// foreach loops hold.
			if(value == null )
				throw new ArgumentNullException("CommandUIItem");
			if(!(value is CommandUIItem))
				throw new ArgumentException("CommandUIItem");
		}

	#endregion
	}
	
}
