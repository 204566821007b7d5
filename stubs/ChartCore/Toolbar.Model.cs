// Stand-in for the chart engine's pieces that the chart library's ChartUI, ToolbarAttributes and
// ChartCallbackManager hold: element position, border skin, context menu settings, the callback
// state and its load/save events, the callback regions, and the design-time editors and converters
// that their attributes name. Plain: each keeps what its callers set.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Dundas.Charting.WebControl
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class ElementPosition
	{
		float x, y, width, height;
		bool auto = true;
		public ElementPosition() { }
		public ElementPosition(float x, float y, float width, float height) { SetPosition(x, y, width, height); auto = false; }
		internal bool ValuesReferenced;
		internal CommonElements common;
		public bool Auto { get { return auto; } set { auto = value; } }
		public float X { get { return x; } set { x = value; auto = false; } }
		public float Y { get { return y; } set { y = value; auto = false; } }
		public float Width { get { return width; } set { width = value; auto = false; } }
		public float Height { get { return height; } set { height = value; auto = false; } }
		public void SetPosition(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public RectangleF ToRectangleF() { return new RectangleF(x, y, width, height); }
		public override string ToString() { return auto ? "Auto" : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", x, y, width, height); }
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class BorderSkinAttributes
	{
		internal object _parent;
		internal object commonObj;
		public BorderSkinStyle SkinStyle { get; set; }
		public Color FrameBackGradientEndColor { get; set; } = Color.Empty;
		public Color FrameBorderColor { get; set; } = Color.Empty;
		public int FrameBorderWidth { get; set; } = 1;
		public Color PageColor { get; set; } = Color.White;
		public Color FrameBackColor { get; set; } = Color.DarkGray;
	}

	/// <summary>Shows an element's settings as expandable in a property grid.</summary>
	public class BorderSkinConverter : ExpandableObjectConverter { }

	/// <summary>Edits the command collection in a property grid.</summary>
	public class CommandCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public CommandCollectionEditor(Type type) : base(type) { }
		protected override Type CreateCollectionItemType() { return typeof(Command); }
	}

	public class ContextMenuAttributes : IChartElement
	{
		IChartElement parent;
		ChartPicture chart;
		readonly CommandUIItemCollection items;
		internal ContextMenuAttributes(IChartElement parent)
		{
			this.parent = parent;
			items = new CommandUIItemCollection(this);
		}
		public bool Enabled { get; set; }
		public CommandUIItemCollection Items { get { return items; } }
		IChartElement IChartElement.Parent { get { return parent; } set { parent = value; } }
		ChartPicture IChartElement.Chart { get { return chart; } set { chart = value; ((IChartElement)items).Chart = value; } }
		internal void OnCommandMessage(CommandMessage message, object sender, object args) { items.OnCommandMessage(message, sender, args); }
	}

	/// <summary>What the chart keeps between callbacks.</summary>
	public enum CallbackStateContent { Auto, All, SeriesDataOnly, ChartStateOnly, None }

	public class LoadStateEventArgs : EventArgs
	{
		public LoadStateEventArgs(Chart chart) { Chart = chart; }
		public Chart Chart { get; private set; }
		public object ChartState { get; set; }
		public object ChartData { get; set; }
		/// <summary>Reads the state saved by SaveStateEventArgs.ToByteArray.</summary>
		public void FromByteArray(byte[] data)
		{
			if (data == null)
				return;
			var pair = (Pair)new LosFormatter().Deserialize(Convert.ToBase64String(data));
			ChartState = pair.First;
			ChartData = pair.Second;
		}
	}

	public class SaveStateEventArgs : EventArgs
	{
		public SaveStateEventArgs(Chart chart, bool cancelSaveState, bool cancelSaveData)
		{
			Chart = chart; CancelSaveState = cancelSaveState; CancelSaveData = cancelSaveData;
		}
		public Chart Chart { get; private set; }
		public bool CancelSaveState { get; set; }
		public bool CancelSaveData { get; set; }
		public object ChartState { get; set; }
		public object ChartData { get; set; }
		public byte[] ToByteArray()
		{
			var writer = new StringWriter();
			new LosFormatter().Serialize(writer, new Pair(CancelSaveState ? null : ChartState, CancelSaveData ? null : ChartData));
			return Convert.FromBase64String(writer.ToString());
		}
	}

	/// <summary>The chart's clickable regions raised through callbacks (none are kept by this stand-in).</summary>
	internal partial class PropertyBag : IDisposable
	{
		internal PropertyBag(IServiceProvider service) { Container = new RegionContainer(); this.service = service; }
		internal RegionContainer Container { get; private set; }
		internal void StartRegionTracking() { }
		internal void StopRegionTracking() { }
		internal void DisableRegionTracking() { }
		public void Dispose() { }

		internal class RegionContainer
		{
			internal readonly Control RenderingControl = new Control();
		}
	}
}

namespace ChartCommands
{
	/// <summary>The default commands' object that ChartUI holds; the commands themselves are those CommandRegistry.DefaultCommands lists.</summary>
	internal class DefaultCommands
	{
	}
}
