// Stand-in for the chart engine's picture (ChartPicture, ChartImage, CommonElements, ChartGraphics):
// the chart's drawing side as the chart library's UI reaches it. It answers for the Chart control it
// belongs to (size, elements, services, events) and hands out its plain PNG.
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Text;

namespace Dundas.Charting.WebControl
{
	public partial class ChartImage
	{
		internal CommonElements common;
		internal ChartGraphics chartGraph;
		internal AntiAliasing AntiAliasing = AntiAliasing.All;
		internal bool SoftShadows = true;
		/// <summary>
		/// Always AntiAlias in this stub; the engine derives the hint from its anti-aliasing
		/// settings.
		/// </summary>
		internal TextRenderingHint GetTextRenderingHint() { return TextRenderingHint.AntiAlias; }
		/// <summary>
		/// Empty in this stub; the engine's Resize lays out the chart elements.
		/// </summary>
		internal void Resize(ChartGraphics graph) { }
		internal void Resize(ChartGraphics graph, bool is3D) { }
	}

	public partial class ChartPicture : ChartImage
	{
		readonly Chart chart;
		internal ChartPicture(Chart chart) { this.chart = chart; Service = new ChartServiceHolder(chart); common = new CommonElements(chart); }

		internal ChartServiceHolder Service { get; private set; }
		internal CommonElements Common { get { return common; } }
		internal ServiceContainer ServiceContainer { get { return chart.ServiceContainer; } }
		internal ChartUI ChartUI { get { return chart.uiIfMade; } }
		internal object GetService(Type type) { return chart.ServiceContainer.GetService(type); }
		internal bool isChartDesignerAction { get { return false; } }
		internal bool DesignMode { get { return chart.IsDesignMode(); } }
		internal SerializationStatus serializationState = SerializationStatus.None;
		internal bool IsSerializing { get { return serializationState != SerializationStatus.None; } }
		internal bool IsInPrintMode = false, IsInPrintPreviewMode = false;
		internal int Width { get { return chart.PixelWidthOf(); } }
		internal int Height { get { return chart.PixelHeightOf(); } }
		internal ChartGraphics Graph { get { return new ChartGraphics(common); } }
		internal TitleCollection Titles { get { return chart.Titles; } }
		internal LegendCollection Legends { get { return chart.Legends; } }
		internal AnnotationCollection Annotations { get { return chart.Annotations; } }
		internal void FireCommand(CommandFiringArgs e) { chart.OnCommandFiring(e); }
		internal void FireCommand(CommandFiredArgs e) { chart.OnCommandFired(e); }
		internal Image GetImage(float resolution) { Image image = chart.DrawImage(); chart.AddZoomPanels(); return image; }
		internal static string GetDefaultFontFamilyName() { return FontFamily.GenericSansSerif.Name; }
	}

	internal class ChartServiceHolder
	{
		internal ChartServiceHolder(Chart chart) { Chart = chart; }
		internal Chart Chart { get; private set; }
	}

	internal partial class CommonElements
	{
		readonly ChartTypes.ChartTypeRegistry chartTypes = new ChartTypes.ChartTypeRegistry();
		internal CommonElements(Chart chart) { Chart = chart; ContentFactory = new BorderSkinFactory(); }
		internal Chart Chart { get; private set; }
		internal ChartGraphics graph;
		internal BorderSkinFactory ContentFactory { get; private set; }
		internal int GetWidth() { return Chart.PixelWidthOf(); }
		internal int GetHeight() { return Chart.PixelHeightOf(); }
		internal ChartTypes.ChartTypeRegistry GetChartTypeRegistry() { return chartTypes; }
	}

	/// <summary>Converts between pixels and the relative (0-100) coordinates of the chart picture.</summary>
	internal partial class ChartGraphics : IDisposable
	{
		int width = 1, height = 1;
		internal Graphics Graphics;
		internal bool softShadows;
		internal TextRenderingHint TextRenderingHint;
		internal ChartGraphics(CommonElements common)
		{
			if (common != null)
				SetPictureSize(common.GetWidth(), common.GetHeight());
		}
		internal void SetPictureSize(int width, int height) { this.width = Math.Max(1, width); this.height = Math.Max(1, height); }
		/// <summary>
		/// Ignored in this stub; the engine applies it to the Graphics smoothing modes.
		/// </summary>
		internal void SetAntiAliasing(AntiAliasing antiAliasing) { }
		internal SizeF GetRelativeSize(SizeF size)
		{
			return new SizeF(size.Width * 100f / Math.Max(1, width - 1), size.Height * 100f / Math.Max(1, height - 1));
		}
		public void Dispose() { }
	}
}
