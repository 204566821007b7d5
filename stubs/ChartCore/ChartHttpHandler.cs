// Stand-in for the chart engine's HTTP handler (ChartHttpHandler, dcwc.axd in web.config): it keeps
// the chart images that the callbacks render in its image storage (ChartHttpHandler.Storage.cs) and serves them by key, serves the toolbar's images (a
// command's own image when its executor supplies one, else a plain 16x16 icon drawn from the command's
// image name; the scroll bar's images likewise), the library's embedded resources (the client script among them), and keeps uploaded chart files in
// its storage for the load commands.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using Dundas.Charting.WebControl.Commands;

namespace Dundas.Charting.WebControl
{
	public partial class ChartHttpHandler : IHttpHandler
	{
		const string HandlerName = "dcwc.axd";

		/// <summary>
		/// Includes of the toolbar and the style sheets (the pages include these by script tags) that answer empty: the client
		/// script is in the SourceCode.Ajax scripts (005_ChartCommands/Resources/*.js), which every chart page includes.
		/// </summary>
		static readonly string[] EmptyIncludes = { "toolbar.js", "jsolap.js", "chartimage.css", "SourceCode.Ajax.Toolbar.css" };

		public bool IsReusable { get { return true; } }

		static string Root
		{
			get { return HttpContext.Current != null ? VirtualPathUtility.ToAbsolute("~/") : "/"; }
		}

		internal static string GetHandlerPath() { return Root + HandlerName + "?"; }

		internal static string GetHandlerUrl(string query, Chart chart) { return Root + query; }

		static string Store(byte[] data)
		{
			return GetHandlerPath() + "img=" + StoreImage(data, "chart_{0}.png");
		}

		internal static string GetUrl(Chart chart, Stream stream, ChartImageType type, string suffix)
		{
			var ms = stream as MemoryStream;
			return Store(ms != null ? ms.ToArray() : new byte[0]);
		}

		internal static string GetChartImageUrl(Chart chart, Stream stream, ChartImageType type, string suffix) { return GetUrl(chart, stream, type, suffix); }
		internal static string GetImageUrl(Chart chart, Stream stream, ChartImageType type, string suffix) { return GetUrl(chart, stream, type, suffix); }
		internal static string GetHandlerURL(Chart chart, MemoryStream stream, ChartImageType type, string suffix) { return GetUrl(chart, stream, type, suffix); }

		internal static string GetUrl(string resourceName, Chart chart) { return GetHandlerPath() + "res=" + HttpUtility.UrlEncode(resourceName); }
		internal static string GetHandlerURL(string resourceName, Chart chart) { return GetUrl(resourceName, chart); }
		internal static string GetResourceAsUrl(string resourceName, Chart chart) { return GetUrl(resourceName, chart); }

		/// <summary>The image of a toolbar command.</summary>
		internal static string GetHandlerURL(Command command) { return GetHandlerPath() + "cmd=" + command.CommandType; }

		internal static string GetStyleImageUrl(Chart chart, object style, Color color1, Color color2, int width, int height)
		{
			using (var bitmap = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				using (var brush = new LinearGradientBrush(new Rectangle(0, 0, width, height), color1, color2.IsEmpty ? color1 : color2, 0f))
					g.FillRectangle(brush, 0, 0, width, height);
				return Store(Png(bitmap));
			}
		}

		internal static string GetToolbarHandlerURL(Chart chart, Color backColor, Color borderColor, Color pageColor, Color frameBorderColor,
			int height, int borderWidth, BorderSkinStyle skinStyle, char part)
		{
			using (var bitmap = new Bitmap(part == 'c' ? 1 : 4, Math.Max(1, height)))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(pageColor.IsEmpty ? Color.White : pageColor);
					using (var brush = new SolidBrush(backColor.IsEmpty ? Color.WhiteSmoke : backColor))
						g.FillRectangle(brush, 0, borderWidth, bitmap.Width, bitmap.Height - 2 * borderWidth);
				}
				return Store(Png(bitmap));
			}
		}

		internal static StorageSettings GetSettings() { return GetStorageSettings(); }
		internal static bool IsStorageEnabled() { return true; }
		internal static bool ShouldOverwriteFiles() { return false; }

		internal static string GetContentType(string fileName)
		{
			switch (Path.GetExtension(fileName ?? "").ToLowerInvariant())
			{
				case ".png": return "image/png";
				case ".jpg": case ".jpeg": return "image/jpeg";
				case ".gif": return "image/gif";
				case ".bmp": return "image/bmp";
				case ".xml": return "text/xml";
				case ".js": return "text/javascript";
				case ".css": return "text/css";
				default: return "application/octet-stream";
			}
		}

		static byte[] Png(Image image)
		{
			using (var ms = new MemoryStream())
			{
				image.Save(ms, ImageFormat.Png);
				return ms.ToArray();
			}
		}

		/// <summary>A plain 16x16 icon: a rounded tile with the initials of the image name.</summary>
		static byte[] DrawIcon(string name)
		{
			string initials = "";
			foreach (char c in name)
				if (char.IsUpper(c) || char.IsDigit(c))
					initials += c;
			if (initials.Length == 0)
				initials = name.Length > 0 ? name.Substring(0, 1).ToUpperInvariant() : "?";
			if (initials.Length > 2)
				initials = initials.Substring(0, 2);
			using (var bitmap = new Bitmap(16, 16))
			{
				lock (Chart.DrawingLock)
				using (Graphics g = Graphics.FromImage(bitmap))
				using (var font = new Font(FontFamily.GenericSansSerif, initials.Length > 1 ? 6f : 8f, FontStyle.Bold, GraphicsUnit.Pixel))
				{
					g.Clear(Color.Transparent);
					g.FillRectangle(Brushes.SteelBlue, 1, 1, 14, 14);
					g.DrawString(initials, font, Brushes.White, new RectangleF(0, 0, 16, 16),
						new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
				}
				return Png(bitmap);
			}
		}

		public void ProcessRequest(HttpContext context)
		{
			HttpRequest request = context.Request;
			HttpResponse response = context.Response;
			if (request.Files.Count > 0)
			{
				// An uploaded chart file goes into the storage under its name, for the load commands.
				HttpPostedFile file = request.Files[0];
				var data = new byte[file.ContentLength];
				file.InputStream.Read(data, 0, data.Length);
				GetSettings().GetStorageHandler().Store(GetSettings(), Path.GetFileName(file.FileName), data);
				response.ContentType = "text/plain";
				response.Write(Path.GetFileName(file.FileName));
				return;
			}
			string key = request.QueryString["img"];
			if (key != null)
			{
				byte[] image = TakeImage(key);
				if (image == null)
				{
					response.StatusCode = 404;
					return;
				}
				response.ContentType = "image/png";
				response.BinaryWrite(image);
				return;
			}
			string commandType = request.QueryString["cmd"];
			if (commandType != null)
			{
				ChartCommandType type;
				if (!Enum.TryParse(commandType, out type))
				{
					response.StatusCode = 404;
					return;
				}
				CommandExecutor executor = CommandRegistry.GetCommand(type);
				response.ContentType = "image/png";
				var supplier = executor as ICommandSupplyImage;
				if (supplier != null)
					response.BinaryWrite(Png(supplier.GetImage()));
				else
				{
					string image = executor.ImageName;
					response.BinaryWrite(DrawIcon(image.Substring(image.LastIndexOf(':') + 1)));
				}
				return;
			}
			string resource = request.QueryString["res"];
			if (resource != null)
			{
				Stream stream = typeof(ChartHttpHandler).Assembly.GetManifestResourceStream(resource.Replace("::", "."));
				if (stream != null)
				{
					response.ContentType = GetContentType(resource);
					using (stream)
						stream.CopyTo(response.OutputStream);
					return;
				}
				string extension = Path.GetExtension(resource).ToLowerInvariant();
				if (Array.IndexOf(EmptyIncludes, resource) >= 0)
				{
					response.ContentType = GetContentType(resource);
					return;
				}
				if (extension == ".png" || extension == ".gif" || resource.StartsWith("_scrollbarimage", StringComparison.Ordinal))
				{
					response.ContentType = "image/png";
					response.BinaryWrite(DrawIcon(Path.GetFileNameWithoutExtension(resource)));
					return;
				}
			}
			response.StatusCode = 404;
		}
	}
}
