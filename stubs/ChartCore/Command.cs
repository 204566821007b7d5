// Stand-in for the chart engine's Command: one toolbar/menu command of the chart. It takes its text,
// tool tip, image and behaviour from the executor that CommandRegistry holds for its type, asks that
// executor for its enabled and toggled state, and runs it on the chart.
using System;
using System.Drawing;
using Dundas.Charting.WebControl.Commands;

namespace Dundas.Charting.WebControl
{
	public partial class Command : CommandElement
	{
		ChartCommandType commandType = ChartCommandType.UserDefined;
		string name;
		string text, description, parameters = string.Empty;
		bool visible = true, enabled = true;
		int index = -1;
		int commandID;
		CommandCollection subCommands;

		public Command() : this(ChartCommandType.UserDefined) { }

		public Command(ChartCommandType type)
		{
			commandType = type;
			subCommands = new CommandCollection(this);
		}

		internal CommandExecutor Tool
		{
			get { return CommandRegistry.GetCommand(commandType); }
		}

		internal CommandExecutor GetCommandHandler() { return Tool; }

		public ChartCommandType CommandType { get { return commandType; } set { commandType = value; } }
		internal ChartCommandType Type { get { return commandType; } }
		public int CommandID { get { return commandID; } set { commandID = value; } }
		public string Name
		{
			get { return name ?? (commandID != 0 ? commandType + "_" + commandID : Tool.Name); }
			set { name = value; }
		}
		public string Text { get { return text ?? Tool.Text; } set { text = value; } }
		public string Description { get { return description ?? Tool.Description; } set { description = value; } }
		public string Parameters { get { return parameters; } set { parameters = value ?? string.Empty; } }
		public bool Visible { get { return visible; } set { visible = value; } }
		public bool Enabled { get { return enabled; } set { enabled = value; } }
		public int Index { get { return index; } set { index = value; } }
		public string Image { get { return Tool.ImageName; } }
		public CommandPopupStyle PopupStyle { get { return Tool.PopUpStyle; } }
		public CommandCollection SubCommands
		{
			get
			{
				// The sub commands of a group come from its executor the first time they are asked for.
				if (subCommands.Count == 0 && commandType != ChartCommandType.UserDefined)
					foreach (CommandExecutor sub in Tool.SubCommands)
						subCommands.Add(new Command(sub.Type));
				return subCommands;
			}
		}
		internal ContextElementType ContextElementType { get { return Tool.SupportedElements; } }
		internal ContextElementType GetSupportedElements() { return Tool.SupportedElements; }
		internal ContextElementType GetMask() { return Tool.SupportedElements; }

		/// <summary>Standard (registered, not user-defined) command: it is reset rather than removed.</summary>
		internal bool IsStandard() { return commandType != ChartCommandType.UserDefined; }
		internal int GetEffectiveId() { return commandID != 0 ? commandID : (int)commandType; }
		internal bool CanRemove() { return !IsStandard(); }
		internal bool d() { return false; }
		internal bool IsModified() { return text != null || description != null || !visible || !enabled; }
		/// <summary>Takes the settings of another command of the same type.</summary>
		internal void CopySettingsFrom(Command other)
		{
			text = other.text; description = other.description; parameters = other.parameters;
			visible = other.visible; enabled = other.enabled;
		}
		/// <summary>Resets the command to its standard settings.</summary>
		internal void ResetSettings() { text = null; description = null; visible = true; enabled = true; parameters = string.Empty; }
		internal void UpdateUI() { }
		internal void RunUpdates() { }
		internal Command a() { return null; }
		internal void UpdateUI(UpdateUIPart part) { }

		/// <summary>True if the command can run in the context (a hit test result or element) with these parameters.</summary>
		public bool IsEnabled(object context, string parameters)
		{
			if (!enabled || ChartUI == null)
				return false;
			return Tool.GetEnableState(this, context, parameters ?? this.parameters);
		}

		public bool IsToggled(object context, string parameters)
		{
			if (ChartUI == null)
				return false;
			return Tool.GetToggleState(this, context, parameters ?? this.parameters);
		}

		/// <summary>Runs the command on the chart, between the chart's CommandFiring and CommandFired events.</summary>
		public CommandResult Execute(object context, string parameters)
		{
			ChartUI ui = ChartUI;
			if (ui != null && ui.ChartObj != null)
				ui.ChartObj.BindElements();
			var firing = new CommandFiringArgs(this, context);
			if (ui != null)
				ui.RaiseCommandFiring(firing);
			if (firing.Cancel)
				return new CommandResult(false, string.Empty);
			CommandResult result = Tool.Execute(this, context, parameters ?? this.parameters);
			if (ui != null)
				ui.RaiseCommandFired(new CommandFiredArgs(this, context, result));
			return result;
		}

		public override string ToString() { return Name; }

		/// <summary>The grid a table pop-up lays its items out in: as many columns as rows, enough for all.</summary>
		internal Size CalculateSize(int items)
		{
			int side = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(items)));
			return new Size(side, side);
		}
	}
}
