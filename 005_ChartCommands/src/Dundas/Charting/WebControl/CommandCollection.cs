using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Dundas.Charting.WebControl;
using ChartCommands;

namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// Command Collection Class.
	/// </summary>
	public class CommandCollection:CommandElementCollection,IList,ICollection,IEnumerable
	{
		internal CommandCollection(IChartElement parent):base(parent)
		{
		}
		/// <summary>
		/// Command collection indexer.
		/// </summary>
		public Command this[int index]
		{
			get{return (Command) this.List[index];}
			set
			{
				Command oldCommand=(Command) this.List[index];
				// Commands for which IsStandard() is true cannot be replaced through the indexer.
				if(oldCommand.IsStandard())
					throw(new System.ApplicationException(ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓊᓗᓗᓘᓝᒾᓙᓍᓊᓝᓎᓍ"), new object[]{oldCommand.CommandType.ToString()})));
				
				this.List[index]=value;
			}
		}
		/// <summary>
		/// Searchs collection for command with specified type.
		/// </summary>
		/// <param name="type">Command type to search.</param>
		/// <returns>Command of requested type, or null if not found.</returns>
		public Command FindCommand( ChartCommandType type )
		{
			return FindCommand( (int) type );
		}
		/// <summary>
		/// Searchs collection for command with specified ID.
		/// </summary>
		/// <param name="id">Command ID to search.</param>
		/// <returns>Command which has requested ID, or null if not found.</returns>
		public Command FindCommand( int id )
		{
			// If we use command collection of some command go up to the root command collection 
			// only root command collection has all possible commands.
			if(((IChartElement)this).Parent is Command)
			{
                Command tempCommand=(Command)((IChartElement)this).Parent;

				if(tempCommand.Collection!=null)
					return ((CommandCollection)tempCommand.Collection).FindCommand(id);
			}

			return FindCommandById( id );
		}
		/// <summary>
		/// Implementation of FindCommand. 
		/// Searchs collection for command with specified ID ignoring the diference between 
		/// the local and root command collections in the command hierarchy.
		/// </summary>
		/// <param name="id">Command ID to search.</param>
		/// <returns>Command which has requested ID, or null if not found.</returns>
		internal Command FindCommandById( int id )
		{
			// Compare top-level commands with the specified ID
			foreach( Command command in this )
			{
				if( command.GetEffectiveId() == id )
					return command;
			}
						
			// Cycle over commands in all groups.
			foreach( Command command in this )
			{
				if( command.SubCommands.Count>0 )
				{
					// Search child command collection recursively.
					Command foundCommand = command.SubCommands.FindCommandById( id );
					if( foundCommand != null )
						return foundCommand;
				}
			}
			//Commnd not found
			return null;
		}

		/// <summary>
		/// Searchs collection for command with specified name.
		/// </summary>
		/// <param name="commandName">Command name.</param>
		/// <returns>Found command or null if not found.</returns>
		public Command FindCommand( string commandName )
		{
			if(commandName==null || commandName.Trim()==string.Empty)return null;

			Command totalCommand=null;

            // A name such as "X_5" is looked up by ID 5, and anything after the second token is
            // ignored. A name with no underscore is parsed as a case-insensitive ChartCommandType.
            string[] tokens=commandName.Split(new char[]{'_'});

			int commandID=0;
			ChartCommandType chartCommand=ChartCommandType.UserDefined;

			if(tokens.Length>1)
			{
				try
				{
					commandID=int.Parse(tokens[1].Trim());
					totalCommand=this.FindCommand( commandID );
				}
				catch
				{
					// A non-numeric ID returns null instead of throwing.
					return null;
				}
			}
			else
			{
				try
				{
				
					chartCommand=(ChartCommandType)Enum.Parse(
						typeof(ChartCommandType),
                        tokens[0].Trim(),
						true);

                    totalCommand=this.FindCommand( chartCommand );
				}
				catch
				{
					// An unknown type name returns null instead of throwing.
					return null;
				}
			}

			return totalCommand;
		}
		/// <summary>
		/// Add a new command to the command collection.
		/// </summary>
		/// <param name="value">Object type Command. Command to add to the collection.</param>
		/// <returns>Index of the added command.</returns>
		public int Add( Command value ) 
		{
			return this.List.Add( value );
		}
		/// <summary>
		/// Appends with the validate and insert hooks. If OnInsertComplete throws, the item is
		/// taken out again so the list never keeps a half-added command.
		/// </summary>
		private int AddInternal( object value )
		{
			OnValidate( value );
			OnInsert( this.InnerList.Count, value );
			int index = this.InnerList.Add( value );

			try
			{
				OnInsertComplete( index, value );
			}
			catch (Exception)
			{
				InnerList.RemoveAt( index );
				throw;
			}
			return index;
		}
		int IList.Add( object value ) 
		{
			int index = -1;

			OnValidate( value );

			// A command with CommandID 0 and IsStandard() false is merged into an existing command of the
			// same type rather than added. The merge happens only if that command sits in this
			// collection. A match found elsewhere in the tree still leads to an append here.
			if( !((Command)value).IsStandard() && ((Command)value).CommandID == 0 )
			{
				Command oldCommand = FindCommand( ((Command)value).CommandType );
				if( oldCommand != null )
				{
					if( this.IndexOf( oldCommand )!= -1 )
					{
						this[this.IndexOf( oldCommand )].CopySettingsFrom( (Command)value );
						index = this.IndexOf( oldCommand );
					}
				}
			}
			else
			{
				// Commands with a preset Index go to that position only while IgnoreIndex is false and
				// Index is below Count. An Index of -1, or one at or past Count, falls through to
				// an append.
				if( !this.IgnoreIndex )
				{
					if( ((Command)value).Index != -1 )
					{
						if( ((Command)value).Index < this.Count )
						{
							this.Insert( ((Command)value).Index, (Command)value );
							index = ((Command)value).Index;
						}
					}
				}
			}
			// Still -1 means no merge or positioned insert happened.
			if( index == -1 )
				index = AddInternal( value );
                        
			if( ((Command)value).a()!=null && ! ((Command)value).d() )
			{
				((Command)value).a().UpdateUI( UpdateUIPart.State );
				
			}

			return index;
		}
		private void InternalInsert( int index, object value ) 
		{
			// Index equal to Count is allowed and appends.
			if( index < 0 || index > this.InnerList.Count)
				throw new ArgumentOutOfRangeException(StringDecoder.Decode("ᓒᓗᓍᓎᓡ"));
			OnValidate( value );
			OnInsert( index, value );
			this.InnerList.Insert(index, value);

			try 
			{
				OnInsertComplete( index, value );
			} 
			catch (Exception) 
			{
				InnerList.RemoveAt( index );
				throw;
			}
		}
		void IList.Insert( int index, object value ) 
		{
			Command command = (Command)value;

			// If ID of the new command = 0 then search in the list for the command
			// of the same type, if found update it with data from the new cmd.
			if( !command.IsStandard() && command.CommandID == 0 )
			{
				Command oldCommand = FindCommand( command.CommandType );
				if( oldCommand != null )
				{
					if( IndexOf( oldCommand )!=-1 )
					{
						this[IndexOf( oldCommand )].CopySettingsFrom( command );
						return;
					}
				}
			}

			this.InternalInsert( index, value );

			//We have to ensure that indexes of commands behing the inserted are OK
			//And they may be wrong if this is new command 
			for( int i = index+1; i < Count; i++ )
			{
				this[i].Index = i;
			}
		}
		/// <summary>
		/// Returns zero-based index of the specified command.
		/// </summary>
		/// <param name="value">Object Command. Command to be found in collection.</param>
		/// <returns>The zero-based index of the command. -1 if object is not found.</returns>
		public int IndexOf( Command value ) 
		{
			return this.List.IndexOf(value);
		}
		/// <summary>
		/// Inserts a Command in the collection at the specified location.
		/// </summary>
		/// <param name="index">Zero-based index.</param>
		/// <param name="value">Object Command type. Command to insert to the collection.</param>
		public void Insert( int index, Command value ) 
		{
			this.List.Insert( index, value );
		}
		/// <summary>
		/// Removes command from the collection.
		/// </summary>
		/// <param name="value">Command to remove.</param>
		public void Remove( Command value ) 
		{
			// Commands that report CanRemove false cannot be removed.
			if(!value.CanRemove())
				throw(new System.ApplicationException(ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓊᓗᓗᓘᓝᒻᓎᓖᓘᓟᓎᓍ"), new object[]{value.CommandType.ToString()})));
			
			this.List.Remove( value );
		}

		/// <summary>
		/// Checks if the collection contains specified command.
		/// </summary>
		/// <param name="value">Command to search in collection.</param>
		/// <returns>true if command if found and false if it not.</returns>
		public bool Contains( Command value ) 
		{
			return this.List.Contains( value );
		}
		/// <summary>
		/// Updates the user interface of every command in the collection.
		/// </summary>
		public void UpdateUI()
		{
			foreach( Command cmd in this )
				cmd.UpdateUI();
		}
		/// <summary>
		///	Refills the locked commands and removes all others from the collection.
		/// </summary>
		internal void RemoveRemovableCommands()
		{
			// A copy is iterated because Remove changes this collection.
			ArrayList cmdArray = new ArrayList( this );
			// Prepare command lists
			foreach( Command command in cmdArray )
			{
				if( command.IsStandard() )
					command.ResetSettings();
                else 
					Remove( command );
			}
		}
		/// <summary>
		///	Adds the default commands to the collection.
		/// </summary>
		internal void AddDefaultCommands()
		{
			Command foundCommand;

			foreach(ChartCommandType cmdType in Commands.CommandRegistry.DefaultCommands)
			{
				foundCommand = new Command(cmdType);
				// Each default goes through Add, so a type already present is merged rather than
				// duplicated.
				Add(foundCommand);
			}
			foundCommand = FindCommand( ChartCommandType.SaveImage );
			base.IsDirty = false;
		}
		/// <summary>
		/// Checks whether the collection contains a modified command.
		/// </summary>
		/// <returns>true if such a command is found.</returns>
		internal bool HasModifiedCommand()
		{
			foreach( Command cmd in this )
			{
				if( cmd.IsModified() )
					return true;
			}
			return false;
		}
		/// <summary>
		/// Gets new command id.
		/// </summary>
		/// <returns>ID of the new command.</returns>
		internal int GetNextCommandId()
		{
			if((((IChartElement)this).Parent != null) && (((IChartElement)this).Parent is Command))
			{
				Command parentCommand = (Command)((IChartElement)this).Parent;
				if( parentCommand.Collection != null )
					return ((CommandCollection)parentCommand.Collection).GetNextCommandId();
			}

			// Returns the lowest free positive ID across the whole tree. With 1, 2 and 4 taken it
			// returns 3. With 1 to 999 taken it returns 1000, and it throws once 1 to 1000 are all
			// taken.
			int foundComID = 0;
			while( FindCommand( ++foundComID ) != null )
			{
				if( foundComID > 999 )
				{
					throw( new System.ApplicationException( ChartUI.GetFormattedString( StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒲᒭᒸᓟᓎᓛᓏᓕᓘᓠ"), new object[0] ) ));
				}
			}
			return foundComID ;
		}
		internal void MoveToIndex( Command command )
		{
			int oldindex = IndexOf( command );
			if( oldindex != command.Index )
			{
				// An Index past the end is clamped to the last position.
				if( command.Index > this.Count - 1 )
					command.Index = this.Count-1;
				this.InnerList.RemoveAt( oldindex );
				this.InnerList.Insert( command.Index, command );
			}
		}
		/// <summary>
		/// Fill commands with correct indexes - commands can be added in arbitrary order
		/// so we have to set these indexes after the editing is finished.
		/// </summary>
		internal override void EndEdit()
		{
			// The stored index is brought in line with the actual position once editing ends.
			foreach( Command command in this )
			{
				int realIndex = IndexOf( command );
				if( command.Index!=realIndex )
				{
					command.Index = realIndex;
				}
			}
		}
		
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
		}
	}
}
