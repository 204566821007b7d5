// Stand-in for the chart engine's command model that the chart library's toolbar, command collection
// and command executors call (Command, CommandResult, CommandElement, CommandElementCollection, the
// command events): a Command finds its executor in CommandRegistry, asks it for its state and runs it
// on the chart, raising the chart's CommandFiring and CommandFired events around it.
using System;
using System.Collections;
using System.Drawing;
using Dundas.Charting.WebControl.Commands;

namespace Dundas.Charting.WebControl
{
	public class CommandResult
	{
		readonly bool success;
		readonly string message;
		public CommandResult() : this(true, string.Empty) { }
		public CommandResult(bool success, string message) { this.success = success; this.message = message ?? string.Empty; }
		public bool IsSuccess() { return success; }
		public string Message { get { return message; } }
	}

	public class CommandFiringArgs : EventArgs
	{
		public CommandFiringArgs(Command command, object context) { Command = command; Context = context; }
		public Command Command { get; private set; }
		public object Context { get; private set; }
		public bool Cancel { get; set; }
	}

	public class CommandFiredArgs : EventArgs
	{
		public CommandFiredArgs(Command command, object context, CommandResult result) { Command = command; Context = context; Result = result; }
		public Command Command { get; private set; }
		public object Context { get; private set; }
		public CommandResult Result { get; private set; }
	}

	/// <summary>An element of the command tree (commands, toolbar items), tied to its collection and chart.</summary>
	public class CommandElement : IChartElement
	{
		IChartElement parent;
		ChartPicture chart;
		internal CommandElementCollection Collection;

		IChartElement IChartElement.Parent { get { return parent; } set { parent = value; } }
		ChartPicture IChartElement.Chart { get { return chart; } set { chart = value; } }

		internal ChartUI ChartUI
		{
			get
			{
				ChartPicture picture = chart ?? (Collection != null ? ((IChartElement)Collection).Chart : null);
				return picture != null ? picture.ChartUI : null;
			}
		}

		internal bool IsParentChartUI() { return ChartUI != null; }
		internal virtual void OnAdded() { }
		internal virtual void OnRemove() { }
		internal virtual void OnCommandMessage(CommandMessage msg, object source, object parameters) { }
		public virtual void Dispose() { }
	}

	/// <summary>A collection of command elements that passes its parent and chart on to them.</summary>
	public class CommandElementCollection : CollectionBase, IChartElement
	{
		IChartElement parent;
		ChartPicture chart;
		internal bool IsDirty;
		internal bool IgnoreIndex;
		/// <summary>Whether the collection is written when the chart is serialized (not for default items).</summary>
		internal bool AllowSerialization = true;

		/// <summary>The node the collection hangs on, which tells whether new commands get an item.</summary>
		internal CommandElementCollection GetDirectParentNode() { return this; }
		internal CommandElementCollection GetIChartType() { return this; }
		/// <summary>A new user command gets an item on the toolbar (not in the context menu).</summary>
		internal bool ShouldAddNewCommands() { return parent is ToolbarAttributes; }

		internal CommandElementCollection(IChartElement parent) { this.parent = parent; }

		IChartElement IChartElement.Parent { get { return parent; } set { parent = value; } }
		ChartPicture IChartElement.Chart
		{
			get { return chart ?? (parent != null ? parent.Chart : null); }
			set
			{
				chart = value;
				foreach (object item in InnerList)
					if (item is IChartElement)
						((IChartElement)item).Chart = value;
			}
		}

		internal ChartUI ChartUI
		{
			get
			{
				ChartPicture picture = ((IChartElement)this).Chart;
				return picture != null ? picture.ChartUI : null;
			}
		}

		internal bool IsParentChartUI() { return parent is ChartUI; }

		internal virtual void EndEdit() { }

		internal virtual void OnCommandMessage(CommandMessage msg, object sender, object parameters)
		{
			foreach (object item in new ArrayList(InnerList))
				if (item is CommandElement)
					((CommandElement)item).OnCommandMessage(msg, sender, parameters);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (value is CommandElement)
			{
				var element = (CommandElement)value;
				element.Collection = this;
				((IChartElement)element).Parent = this;
				((IChartElement)element).Chart = ((IChartElement)this).Chart;
				element.OnAdded();
			}
			IsDirty = true;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (value is CommandElement)
			{
				((CommandElement)value).OnRemove();
				((CommandElement)value).Collection = null;
			}
			IsDirty = true;
		}
	}
}
