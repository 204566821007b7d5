/*
 * Drives the 005_ChartCommands example page over HTTP the way a browser would. A shared fixture
 * waits until the site answers, then each test opens its own Session. The Session reads the page's
 * hidden form fields and replays the onclick callback arguments of toolbar buttons and menu cells
 * as ASP.NET callback or postback posts. Answers are read through their image map areas, each a
 * name and a rectangle, and for colour or image changes by fetching the rendered PNG. Each Session
 * keeps its own cookie container, so what one callback changes carries into the next callback of
 * the same test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>005_ChartCommands' example site, served for one test class.</summary>
	public class ChartCommandsSite : IDisposable
	{
		/// <summary>
		/// One Site for the whole test class, disposed with the fixture.
		/// </summary>
		public readonly Site Site = new Site("005_ChartCommands");

		/// <summary>Waits until the example page answers (its first request compiles it).</summary>
		public ChartCommandsSite()
		{
			// Polls up to 120 times, 500 ms apart, so about a minute. If the page never answers OK
			// the constructor still returns, and the Session constructor's assertion then reports
			// the failure.
			for (int i = 0; i < 120; i++)
			{
				// Any status other than OK, including an error while the page compiles, just
				// counts as not ready yet.
				if (Site.Http.GetAsync("Default.aspx").Result.StatusCode == HttpStatusCode.OK)
					return;
				System.Threading.Thread.Sleep(500);
			}
		}

		public void Dispose() { Site.Dispose(); }
	}

	/// <summary>
	/// 005_ChartCommands over HTTP: the example page's ChartToolbar and the commands its buttons run on the
	/// chart through the client callbacks (each test in a session of its own).
	/// </summary>
	[Collection("005_ChartCommands")]
	public class ChartCommandsTests : IClassFixture<ChartCommandsSite>
	{
		readonly Site _site;

		public ChartCommandsTests(ChartCommandsSite fixture) { _site = fixture.Site; }

		/// <summary>A browser session on the example page.</summary>
		class Session
		{
			/// <summary>
			/// Each Session has its own cookie container, so each test runs in a server session of
			/// its own.
			/// </summary>
			public readonly HttpClient Http;
			public readonly string Page;
			/// <summary>
			/// Hidden fields whose names begin with two underscores, HTML-decoded as the first
			/// rendering gave them; every post replays them.
			/// </summary>
			readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

			public Session(Site site)
			{
				// With redirects off, a redirect shows up as its own status and fails the OK
				// assertions instead of being followed. The 120 s timeout covers the first
				// request, which compiles the page.
				Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
				{ BaseAddress = new Uri(site.Url), Timeout = TimeSpan.FromSeconds(120) };
				// The site's application starts on the first request; until then the server answers 502.
				HttpResponseMessage response = Http.GetAsync("Default.aspx").Result;
				// Retries only on 502, up to 60 times, one second apart; any other non-OK status
				// fails the assertion at once.
				for (int i = 0; i < 60 && response.StatusCode == HttpStatusCode.BadGateway; i++)
				{
					System.Threading.Thread.Sleep(1000);
					response = Http.GetAsync("Default.aspx").Result;
				}
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				// Click and PostBack look buttons up in this first rendering, not in later
				// callback answers.
				Page = response.Content.ReadAsStringAsync().Result;
				// The pattern needs type before name and value after it, so hidden inputs written
				// in another attribute order are not picked up.
				foreach (Match m in Regex.Matches(Page, "<input type=\"hidden\" name=\"(__\\w+)\"[^>]*value=\"([^\"]*)\""))
					_fields.Add(new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
			}

			/// <summary>The callback argument a toolbar button (or a pop-up menu cell) sends when clicked.</summary>
			public static string ArgumentOf(string html, string command)
			{
				// Takes the first td whose onclick contains "::" + command + "@", with the command
				// put into the pattern as it is. For ToggleLegend this matches an onclick holding
				// "{dsi}-cmd::ToggleLegend@False@0,0~~".
				Match m = Regex.Match(html, "<td[^>]*onclick=\"([^\"]*::" + command + "@[^\"]*)\"");
				Assert.True(m.Success, "no button for " + command);
				// After decoding, returns the second single-quoted string of the onclick. For
				// ChartCB.call(event,'Chart1','X') the first is 'Chart1' and the result is X.
				return Regex.Matches(WebUtility.HtmlDecode(m.Groups[1].Value), "'([^']*)'").Cast<Match>().ToArray()[1].Groups[1].Value;
			}

			/// <summary>
			/// fields alternates name and value: names at even positions, values at odd. An odd
			/// count throws when it reads fields[i + 1].
			/// </summary>
			HttpResponseMessage Post(params string[] fields)
			{
				// The given fields take the place of the page's hidden ones of the same name.
				var form = _fields.Where(f => Array.IndexOf(fields, f.Key) < 0).ToList();
				// Given pairs are appended after the hidden fields that were kept.
				for (int i = 0; i < fields.Length; i += 2)
					form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
				return Http.PostAsync("Default.aspx", new FormUrlEncodedContent(form)).Result;
			}

			/// <summary>Runs a callback of the chart (as ChartCB.call does) and returns its answer.</summary>
			public string Callback(string argument)
			{
				// __CALLBACKID names the control that handles the callback, and __CALLBACKPARAM
				// carries the button's argument.
				HttpResponseMessage response = Post("__CALLBACKID", "Chart1", "__CALLBACKPARAM", argument);
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				string answer = response.Content.ReadAsStringAsync().Result;
				// Every successful callback here must start with "0|"; the chart's rendering and
				// scripts follow that prefix.
				Assert.StartsWith("0|", answer);
				return answer;
			}

			/// <summary>Clicks a toolbar button of the page.</summary>
			public string Click(string command) { return Callback(ArgumentOf(Page, command)); }

			/// <summary>Posts the page back for a page callback command (as _ch_show_page does).</summary>
			public HttpResponseMessage PostBack(string command) { return Post("__EVENTTARGET", "Chart1", "__EVENTARGUMENT", ArgumentOf(Page, command)); }

			/// <summary>
			/// Finds the first img with id Chart1, or the first span with a src attribute,
			/// whichever comes first in html. It fetches that URL and returns the bytes after
			/// checking that they are a PNG.
			/// </summary>
			public byte[] Image(string html)
			{
				string src = WebUtility.HtmlDecode(Regex.Match(html, "(?:<img id=\"Chart1\"[^>]*|<span) src=\"([^\"]+)\"").Groups[1].Value);
				// A leading "/" would resolve against the host root and drop any path in
				// BaseAddress, so it is trimmed to keep the URL relative.
				HttpResponseMessage response = Http.GetAsync(src.TrimStart('/')).Result;
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
				return response.Content.ReadAsByteArrayAsync().Result;
			}
		}

		/// <summary>The image map areas of a rendering: element name and rectangle, in drawing order.</summary>
		static List<KeyValuePair<string, Rectangle>> Areas(string html)
		{
			// Matches only rect areas whose coords come right before the title; each decoded title
			// becomes the element name.
			var areas = new List<KeyValuePair<string, Rectangle>>();
			foreach (Match m in Regex.Matches(html, "<area shape=\"rect\" coords=\"(\\d+),(\\d+),(\\d+),(\\d+)\" title=\"([^\"]*)\""))
			{
				int[] c = Enumerable.Range(1, 4).Select(i => int.Parse(m.Groups[i].Value)).ToArray();
				// FromLTRB turns coords "10,20,30,60" into Left 10, Top 20, Width 20, Height 40.
				areas.Add(new KeyValuePair<string, Rectangle>(WebUtility.HtmlDecode(m.Groups[5].Value), Rectangle.FromLTRB(c[0], c[1], c[2], c[3])));
			}
			return areas;
		}

		/// <summary>
		/// One name per area, in map order, duplicates kept.
		/// </summary>
		static List<string> Names(string html) { return Areas(html).Select(a => a.Key).ToList(); }

		/// <summary>
		/// Decodes the PNG on each call; GetPixel throws if the point lies outside the image.
		/// </summary>
		static Color PixelAt(byte[] png, Point p)
		{
			using (var bitmap = new Bitmap(new MemoryStream(png)))
				return bitmap.GetPixel(p.X, p.Y);
		}

		/// <summary>
		/// Integer halves: a rectangle at (10,20) of 20 by 40 gives (20,40).
		/// </summary>
		static Point Middle(Rectangle r) { return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2); }

		[Fact]
		public void ToolbarRendersTheDefaultCommandsWithImagesAndToolTips()
		{
			var session = new Session(_site);
			// Each default button must have a non-empty tooltip and a 16-pixel-wide image that the
			// server serves in this session.
			foreach (string command in new[] { "SaveImage", "Copy", "Print", "SelectChartGroup", "SelectPaletteGroup", "ToggleLegend", "Toggle3D", "Properties" })
			{
				Match cell = Regex.Match(session.Page, "<td id=\"Toolbar1_" + command + "\"[^>]*>\\s*<img title=\"([^\"]+)\" src=\"([^\"]+)\"");
				Assert.True(cell.Success, command);
				Assert.NotEqual("", cell.Groups[1].Value);
				HttpResponseMessage image = session.Http.GetAsync(WebUtility.HtmlDecode(cell.Groups[2].Value).TrimStart('/')).Result;
				Assert.Equal(HttpStatusCode.OK, image.StatusCode);
				using (var bitmap = new Bitmap(new MemoryStream(image.Content.ReadAsByteArrayAsync().Result)))
					Assert.Equal(16, bitmap.Width);
			}
			Assert.Contains("title=\"Toggle Legend\"", session.Page);
			// Leaves out the area titled "Sales and costs" and the repeats, leaving the series
			// names in drawing order.
			Assert.Equal(new[] { "Sales", "Costs" }, Names(session.Page).Where(n => n != "Sales and costs").Distinct());
		}

		[Fact]
		public void TheClientScriptsThePageIncludesAreServed()
		{
			var session = new Session(_site);
			MatchCollection includes = Regex.Matches(session.Page, "<script type=\"text/javascript\" src=\"/(dcwc\\.axd\\?res=[^\"]+)\"");
			// Eight client scripts come from dcwc.axd, and each must answer OK. The callbacks
			// script defines ChartCB, which the button arguments are sent through.
			Assert.Equal(8, includes.Count);
			foreach (Match include in includes)
				Assert.Equal(HttpStatusCode.OK, session.Http.GetAsync(include.Groups[1].Value).Result.StatusCode);
			Assert.Contains("var ChartCB = {", session.Http.GetStringAsync("dcwc.axd?res=SourceCode.Ajax.Callbacks.js").Result);
		}

		[Fact]
		public void ChartTypeSwitchFromTheDropDownMakesLines()
		{
			var session = new Session(_site);
			// The group button answers with a "[menu:" pop-up. Its cells carry their own
			// arguments, which are then looked up in that answer rather than in Page.
			string menu = session.Click("SelectChartGroup");
			Assert.Contains("[menu:", menu);
			string answer = session.Callback(Session.ArgumentOf(menu, "SelectChartLine"));
			// Columns reach down to the axis; line markers are small squares at the values.
			Assert.All(Areas(answer).Where(a => a.Key == "Sales"), a => Assert.Equal(8, a.Value.Height));
			// The first rendering's Sales columns are taller than 8, so the 8-high areas show that
			// the type changed.
			Assert.True(Areas(session.Page).First(a => a.Key == "Sales").Value.Height > 8);
		}

		[Fact]
		public void PaletteFromTheDropDownRecoloursTheSeries()
		{
			var session = new Session(_site);
			// A callback rendering serves as the baseline, so the colours before and after are
			// both read from callback images of the same session.
			string before = session.Click("ToggleLegend");
			Point column = Middle(Areas(before).First(a => a.Key == "Sales").Value);
			Color oldColour = PixelAt(session.Image(before), column);
			string menu = session.Click("SelectPaletteGroup");
			string after = session.Callback(Session.ArgumentOf(menu, "SelectPaletteBerry"));
			// Compares the pixel at the middle of the first Sales area before and after, as ARGB
			// values.
			Assert.NotEqual(oldColour.ToArgb(), PixelAt(session.Image(after), Middle(Areas(after).First(a => a.Key == "Sales").Value)).ToArgb());
		}

		[Fact]
		public void ToggleLegendTwiceHidesThenShowsIt()
		{
			var session = new Session(_site);
			// The rightmost edge of the Costs areas moves right once the legend no longer takes
			// space.
			int withLegend = Areas(session.Page).Where(a => a.Key == "Costs").Max(a => a.Value.Right);
			string off = session.Click("ToggleLegend");
			int without = Areas(off).Where(a => a.Key == "Costs").Max(a => a.Value.Right);
			Assert.True(without > withLegend, "the plot takes the legend's place");
			// The script that sets the button's state finds the toolbar's button and gives it its click again.
			Assert.Contains("var button = $get('Toolbar1_ToggleLegend');if(button != null){button.className = 'ChartButtonInternalDisabled ChartButtonInternal';"
				+ "button.setAttribute('onclick', 'ChartCB.call(event,\\'Chart1\\',\\'{dsi}-cmd::ToggleLegend@False@0,0~~\\');');}", off);
			// The same button argument from the first rendering is sent again and puts the legend
			// back, restoring the original edge exactly.
			Assert.Equal(withLegend, Areas(session.Click("ToggleLegend")).Where(a => a.Key == "Costs").Max(a => a.Value.Right));
		}

		[Fact]
		public void ToggleAxisGridLinesChangesTheImage()
		{
			var session = new Session(_site);
			byte[] before = session.Image(session.Click("ToggleLegend"));
			// The grid line command must not be refused (no alert) and must change the PNG bytes.
			string answer = session.Click("ToggleMajorGridLines");
			Assert.DoesNotContain("alert(", answer);
			Assert.NotEqual(before, session.Image(answer));
			session.Click("ToggleLegend");
		}

		[Fact]
		public void Toggle3DChangesTheImage()
		{
			var session = new Session(_site);
			byte[] before = session.Image(session.Click("ToggleLegend"));
			byte[] after = session.Image(session.Click("Toggle3D"));
			Assert.NotEqual(before, after);
			// Toggling 3D twice gives a byte-identical image, so the same chart state renders the
			// same PNG.
			Assert.Equal(before, session.Image(session.Click("Toggle3D")));
		}

		[Fact]
		public void BringToFrontMovesTheSeriesLast()
		{
			var session = new Session(_site);
			// The button's argument names a series; after the command Sales is drawn after Costs.
			List<string> names = Names(session.Click("BringToFront")).Where(n => n == "Sales" || n == "Costs").Distinct().ToList();
			Assert.Equal(new[] { "Costs", "Sales" }, names);
		}

		[Fact]
		public void DeleteRemovesTheSeriesButNotTheLastOne()
		{
			var session = new Session(_site);
			// The Delete button's argument targets Costs; the replacement below relies on its
			// "series=Costs" text.
			string answer = session.Click("Delete");
			Assert.DoesNotContain("Costs", Names(answer));
			Assert.Contains("Sales", Names(answer));
			// The last series cannot go: the command is refused with its message and the series stays.
			string refused = session.Callback(Session.ArgumentOf(session.Page, "Delete").Replace("series=Costs", "series=Sales"));
			Assert.Contains("alert(", refused);
			Assert.Contains("Sales", Names(refused));
		}

		[Fact]
		public void SavedAppearanceLoadsIntoANewSession()
		{
			var first = new Session(_site);
			first.Click("ToggleLegend");
			first.Callback(Session.ArgumentOf(first.Click("SelectPaletteGroup"), "SelectPaletteTanzanite"));
			// SaveAppearance is a postback, not a callback: its response is the XML file itself.
			HttpResponseMessage saved = first.PostBack("SaveAppearance");
			Assert.Equal("text/xml", saved.Content.Headers.ContentType.MediaType);
			byte[] xml = saved.Content.ReadAsByteArrayAsync().Result;
			// The file holds the chart alone: the theme's name, palette and border skin.
			string text = System.Text.Encoding.UTF8.GetString(xml);
			Assert.Matches("^<Chart ChartAppearance=\"Tanzanite\" Palette=\"Tanzanite\"", text);
			Assert.Matches("<BorderSkin [^>]*SkinStyle=\"Emboss\"", text);
			Assert.EndsWith("</Chart>", text);

			// A second session, with its own cookies, uploads the saved file to dcwc.axd as the
			// form field "file" before running LoadAppearance.
			var second = new Session(_site);
			var upload = new MultipartFormDataContent();
			upload.Add(new ByteArrayContent(xml), "file", "Appearance.xml");
			Assert.Equal(HttpStatusCode.OK, second.Http.PostAsync("dcwc.axd", upload).Result.StatusCode);
			string loaded = second.Click("LoadAppearance");
			int right = Areas(loaded).Where(a => a.Key == "Costs").Max(a => a.Value.Right);
			// Costs reaching further right than in the second session's first rendering shows that
			// the legend-off setting came from the file.
			Assert.True(right > Areas(second.Page).Where(a => a.Key == "Costs").Max(a => a.Value.Right), "legend off as saved");
			// Saving again from the second session keeps the border skin that was loaded.
			Assert.Matches("<BorderSkin [^>]*SkinStyle=\"Emboss\"", second.PostBack("SaveAppearance").Content.ReadAsStringAsync().Result);
		}

		[Fact]
		public void CopyHandsTheImageToTheClipboardAndPasteIsOff()
		{
			var session = new Session(_site);
			string answer = session.Click("Copy");
			// The answer hands an img tag to ChartToolbar.copyClpBoard; its src must serve a PNG.
			Match copy = Regex.Match(answer, "ChartToolbar.copyClpBoard\\('<img src=\"([^\"]+)\" />'\\)");
			Assert.True(copy.Success);
			HttpResponseMessage image = session.Http.GetAsync(copy.Groups[1].Value.TrimStart('/')).Result;
			Assert.Equal("image/png", image.Content.Headers.ContentType.MediaType);
			// Paste is never enabled: its button is rendered without hover.
			Assert.Matches("<td id=\"Toolbar1_Paste\"[^>]*onmouseover=\"\"", session.Page);
			// Buttons that can be used get the _ch_tbOver hover handler, which sets them apart
			// from Paste.
			Assert.Matches("<td id=\"Toolbar1_ToggleLegend\"[^>]*onmouseover=\"_ch_tbOver", session.Page);
		}

		[Fact]
		public void ErrorBarIsAddedToTheFirstSeries()
		{
			var session = new Session(_site);
			List<string> names = Names(session.Click("ErrorBar"));
			// The command adds four areas named Sales_ErrorBar.
			Assert.Equal(4, names.Count(n => n == "Sales_ErrorBar"));
			// The bars stay with the chart in the next callback.
			Assert.Equal(4, Names(session.Click("ToggleLegend")).Count(n => n == "Sales_ErrorBar"));
		}

		[Fact]
		public void UserDefinedCommandRaisesThePagesCommandFired()
		{
			var session = new Session(_site);
			// The user-defined button leads to an area named "Marked by Mark" in the redrawn
			// chart.
			Assert.Contains("Marked by Mark", Names(session.Click("UserDefined_1")));
		}

		[Fact]
		public void CommandThatDoesNotApplyIsRefusedWithItsMessage()
		{
			var session = new Session(_site);
			string answer = session.Click("ToggleReverseAxes");
			Assert.Contains("alert(\"The command does not apply to the selected element.\");", answer);
			// The refused command leaves every area rectangle as in the first rendering.
			Assert.Equal(Areas(session.Page).Select(a => a.Value), Areas(answer).Select(a => a.Value));
		}

		[Fact]
		public void UnknownCommandChangesNothing()
		{
			var session = new Session(_site);
			// Renames the command inside a real button argument, so everything else in the
			// argument stays valid.
			string argument = Session.ArgumentOf(session.Page, "ToggleLegend").Replace("ToggleLegend", "NoSuchCommand");
			string answer = session.Callback(argument);
			Assert.DoesNotContain("alert(", answer);
			Assert.Equal(Areas(session.Page).Select(a => a.Value), Areas(answer).Select(a => a.Value));
		}
	}
}
