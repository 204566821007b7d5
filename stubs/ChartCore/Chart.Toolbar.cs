// Stand-in for the chart engine's Chart control, the part that the chart library's toolbar, commands
// and callbacks reach: its chart areas, legends, titles, annotations and appearance, its ChartUI and
// ChartCallbackManager, the client callbacks (a command clicked on the toolbar runs on the server and
// the chart comes back redrawn), its events, and a plain PNG that shows what the commands set
// (chart type, palette colours, legend on or off, 3D flag as a note, series order, titles).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Dundas.Charting.WebControl.Commands;

namespace Dundas.Charting.WebControl
{
	public partial class Chart : ICallbackEventHandler, IPostBackEventHandler
	{
		ServiceContainer serviceContainer;
		internal ChartPicture chartPicture;
		ChartUI ui;
		ChartCallbackManager callbackManager;
		ChartSerializer serializer;

		public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection { new ChartArea("Default") };
		public LegendCollection Legends { get; } = new LegendCollection { new Legend("Default") };
		public TitleCollection Titles { get; } = new TitleCollection();
		[Editor(typeof(Design.AnnotationCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public AnnotationCollection Annotations { get; } = new AnnotationCollection();
		public ChartImageType ImageType = ChartImageType.Png;
		public float ImageResolution = 96;
		public string ImageUrl = "~/ChartPic_#SEQ(300,3)";
		public bool AJAXZoomEnabled;
		public bool SuppressExceptions;
		public string ChartAppearance { get; set; } = "Default";
		public string CustomAppearance = string.Empty;
		public string CustomAppearanceContent = string.Empty;
		public ChartColorPalette Palette { get; set; } = ChartColorPalette.Default;
		[TypeConverter(typeof(ColorConverter))]
		public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; } }
		public Color BorderLineColor { get; set; } = Color.Empty;
		public ChartDashStyle BorderLineStyle { get; set; } = ChartDashStyle.NotSet;
		public int BorderLineWidth { get; set; } = 1;
		public Color BackGradientEndColor { get; set; } = Color.Empty;
		public GradientType BackGradientType { get; set; } = GradientType.None;
		public ChartHatchStyle BackHatchStyle { get; set; } = ChartHatchStyle.None;
		public AntiAliasing AntiAliasing = AntiAliasing.All;
		public BorderSkinAttributes BorderSkin { get; set; } = new BorderSkinAttributes();
		public readonly DataManipulator DataManipulator;
		public readonly MapAreasCollection MapAreas = new MapAreasCollection();
		public SerializationContent ViewStateContent = SerializationContent.Default;

		/// <summary>Raised before a command of the chart's UI runs; it may cancel it.</summary>
		public event EventHandler<CommandFiringArgs> CommandFiring;
		/// <summary>Raised after a command of the chart's UI ran.</summary>
		public event EventHandler<CommandFiredArgs> CommandFired;
		/// <summary>Raised for a callback that is not one of the chart's own commands.</summary>
		public event CommandEventHandler Command;
		public event CommandEventHandler Callback;
		public event ImageClickEventHandler Click;
		public event EventHandler<ChartScrollEventArgs> Scroll;
		public event EventHandler<LoadStateEventArgs> LoadState;
		public event EventHandler<SaveStateEventArgs> SaveState;

		public Chart()
		{
			DataManipulator = new DataManipulator(this);
		}

		internal ServiceContainer ServiceContainer
		{
			get
			{
				if (serviceContainer == null)
				{
					serviceContainer = new ServiceContainer();
					serviceContainer.AddService(typeof(Chart), this);
					chartPicture = new ChartPicture(this);
					serviceContainer.AddService(typeof(ChartImage), chartPicture);
					serviceContainer.AddService(typeof(ChartPicture), chartPicture);
					serviceContainer.AddService(typeof(SeriesCollection), Series);
					serviceContainer.AddService(typeof(KeywordsRegistry), new KeywordsRegistry());
					serviceContainer.AddService(typeof(ChartTypes.ChartTypeRegistry), chartPicture.Common.GetChartTypeRegistry());
				}
				return serviceContainer;
			}
		}

		internal ChartPicture ChartPicture { get { _ = ServiceContainer; return chartPicture; } }
		internal ChartUI uiIfMade { get { return ui; } }
		internal ChartPicture chartImage { get { return ChartPicture; } }
		internal CommonElements Common { get { return ChartPicture.Common; } }

		public ChartUI UI
		{
			get
			{
				if (ui == null)
				{
					ui = new ChartUI(ChartPicture);
					// Loading ends here: the toolbar items find their commands.
					ui.StartInitialization();
					ui.EndInitialization();
				}
				return ui;
			}
		}

		public ChartCallbackManager CallbackManager
		{
			get
			{
				if (callbackManager == null)
					callbackManager = new ChartCallbackManager(ServiceContainer);
				return callbackManager;
			}
		}

		public ChartSerializer Serializer
		{
			get
			{
				if (serializer == null)
					serializer = new ChartSerializer(this);
				return serializer;
			}
		}

		public Legend Legend { get { return Legends.Count > 0 ? Legends[0] : null; } }

		public object GetService(Type serviceType) { return ServiceContainer.GetService(serviceType); }

		internal bool IsDesignMode() { return DesignMode; }
		internal bool KeepsSessionState() { return true; }
		internal bool HasSeriesData { get { return Series.Exists(s => s.Points.Count > 0); } }
		internal bool HasClickHandlers() { return Click != null; }
		internal bool CanPerformZoom(Ajax.ZoomEngineState request) { return false; }
		internal void ReinitializeControls() { }
		internal void ResetColorTable() { }
		internal int PixelWidthOf() { return Width.IsEmpty ? 300 : (int)Width.Value; }
		internal int PixelHeightOf() { return Height.IsEmpty ? 300 : (int)Height.Value; }

		internal void OnCommandFiring(CommandFiringArgs e) { if (CommandFiring != null) CommandFiring(this, e); }

		internal void OnCommandFired(CommandFiredArgs e)
		{
			if (CommandFired != null)
				CommandFired(this, e);
			// A command refused with a message tells it to the client.
			if (e.Result != null && !e.Result.IsSuccess() && e.Result.Message.Length > 0 && Page != null && Page.IsCallback)
				CallbackManager.ExecuteClientScript("alert(" + HttpUtility.JavaScriptStringEncode(e.Result.Message, true) + ");");
		}

		internal void OnCommandExecuted(CommandEventArgs e) { if (Command != null) Command(this, e); }
		internal void OnCallback(CommandEventArgs e) { if (Callback != null) Callback(this, e); }
		internal void OnImageClick(ImageClickEventArgs e) { if (Click != null) Click(this, e); }
		internal void OnScroll(ChartScrollEventArgs e) { if (Scroll != null) Scroll(this, e); }
		internal void OnLoadState(LoadStateEventArgs e) { if (LoadState != null) LoadState(this, e); }

		/// <summary>Keeps the chart's state (its settings and its series) for the next callback.</summary>
		internal void OnSaveState(SaveStateEventArgs e)
		{
			if (!e.CancelSaveState)
				e.ChartState = CallbackManager.SerializeChartState();
			if (!e.CancelSaveData)
				e.ChartData = CallbackManager.SerializeChartData();
			if (SaveState != null)
				SaveState(this, e);
		}

		/// <summary>The element at a pixel of the chart image, as the plain drawing lays it out.</summary>
		public HitTestResult HitTest(int x, int y)
		{
			var result = new HitTestResult();
			if (regions.Count == 0)
				DrawImage().Dispose(); // lays the elements out, as in the image the client clicked
			foreach (var region in regions)
				if (region.Key.Contains(x, y))
				{
					result.Object = region.Value;
					if (region.Value is Series)
					{
						result.ChartElementType = ChartElementType.DataPoint;
						result.Series = (Series)region.Value;
					}
					else if (region.Value is Legend)
						result.ChartElementType = ChartElementType.LegendArea;
					else if (region.Value is Title)
						result.ChartElementType = ChartElementType.Title;
					else if (region.Value is ChartArea)
					{
						result.ChartElementType = ChartElementType.PlottingArea;
						result.ChartArea = (ChartArea)region.Value;
					}
				}
			return result;
		}

		/// <summary>Saves the chart image.</summary>
		public void Save(Stream stream)
		{
			if (ImageType == ChartImageType.Flash)
			{
				SaveFlash(stream);
				return;
			}
			using (System.Drawing.Image image = DrawImage())
				image.Save(stream, ImageFormat.Png);
		}

		public void Save(Stream stream, ChartImageFormat format)
		{
			if (stream == Stream.Null)
				return;
			using (System.Drawing.Image image = DrawImage())
				image.Save(stream, format == ChartImageFormat.Jpeg ? ImageFormat.Jpeg : format == ChartImageFormat.Bmp ? ImageFormat.Bmp
					: format == ChartImageFormat.Gif ? ImageFormat.Gif : format == ChartImageFormat.Tiff ? ImageFormat.Tiff : ImageFormat.Png);
		}

		internal string GetCurrentImageUrl() { return string.Empty; }

		internal string GetHtmlImageMap(string name)
		{
			var map = new StringBuilder("<map name=\"" + name + "\" id=\"" + name + "\">");
			foreach (var region in regions)
				if (region.Value is Series || region.Value is Title)
				{
					Rectangle r = region.Key;
					string text = region.Value is Series ? ((Series)region.Value).Name : ((Title)region.Value).Text;
					map.Append("<area shape=\"rect\" coords=\"" + r.Left + "," + r.Top + "," + r.Right + "," + r.Bottom + "\" title=\""
						+ HttpUtility.HtmlAttributeEncode(text) + "\" alt=\"\" />");
				}
			return map.Append("</map>").ToString();
		}

		/// <summary>With a toolbar or other client features the callback manager renders the chart; otherwise it renders as before.</summary>
		public override void RenderControl(HtmlTextWriter writer)
		{
			if (Visible && Page != null && (UI.Toolbar.Enabled || CallbackManager.HasClientFeatures || AJAXZoomEnabled))
				CallbackManager.RenderChart(writer);
			else
				base.RenderControl(writer);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			CallbackManager.LoadStateOnPostBack();
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (UI.Toolbar.Enabled || CallbackManager.HasClientFeatures || AJAXZoomEnabled)
				CallbackManager.RegisterClientScripts();
		}

		void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
		{
			CallbackManager.LoadStateIfNeeded();
			CallbackManager.SetCommand(eventArgument);
		}

		/// <summary>A page callback command (save, print) posts the page back: the command runs, then the page renders.</summary>
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			CallbackManager.LoadStateIfNeeded();
			CallbackManager.SetCommand(eventArgument);
			if (!CallbackManager.TryHandleCommand())
				OnCommandExecuted(CallbackManager.EventArguments);
		}

		string ICallbackEventHandler.GetCallbackResult()
		{
			return CallbackManager.RenderCallbackContent();
		}

		public class ChartScrollEventArgs : EventArgs
		{
			public ChartScrollEventArgs(ChartArea area, Axis axis, bool updateChart) { ChartArea = area; Axis = axis; UpdateChart = updateChart; }
			public ChartArea ChartArea { get; private set; }
			public Axis Axis { get; private set; }
			public bool UpdateChart { get; set; }
		}
	}

	public enum AntiAliasing { None, Text, Graphics, All }

	public enum ChartImageFormat { Png, Jpeg, Bmp, Tiff, Gif, Svg, Emf, EmfPlus, EmfDual }

	/// <summary>The chart's image map areas (the plain drawing keeps none of its own).</summary>
	public class MapAreasCollection : List<MapArea>
	{
		internal void PreRender() { }
	}
}
