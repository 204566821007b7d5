using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>
	/// 005_ChartCommands zoom and scroll over HTTP, through the example page Zoom.aspx (a chart of twelve
	/// months with AJAX zoom on) and its callbacks: the zoom, scroll and zoom reset functions the page's
	/// chart renders for its area are replayed as the browser would call them.
	/// </summary>
	[Collection("005_ChartCommands")]
	public class ChartCommandsZoomTests : IClassFixture<ChartCommandsSite>
	{
		readonly Site _site;
		readonly HttpClient _http;
		readonly string _page;

		public ChartCommandsZoomTests(ChartCommandsSite fixture)
		{
			_site = fixture.Site;
			// Each test has its own session: the zoom state is kept in it.
			_http = new HttpClient(new HttpClientHandler { UseCookies = true, CookieContainer = new CookieContainer() })
			{ BaseAddress = new Uri(_site.Url), Timeout = TimeSpan.FromSeconds(120) };
			_page = _http.GetStringAsync("Zoom.aspx").Result;
		}

		/// <summary>The callback argument that a client function of the page sends.</summary>
		string Argument(string function)
		{
			Match m = Regex.Match(_page, "window\\.Chart1_Default" + function + "=function\\([^)]*\\)\\{ChartCB\\.call\\(null,'Chart1','(.*?)'\\);\\};");
			Assert.True(m.Success, function + " is not on the page");
			return m.Groups[1].Value;
		}

		string Callback(string argument)
		{
			var form = new List<KeyValuePair<string, string>>();
			foreach (Match m in Regex.Matches(_page, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				form.Add(new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
			form.Add(new KeyValuePair<string, string>("__CALLBACKID", "Chart1"));
			form.Add(new KeyValuePair<string, string>("__CALLBACKPARAM", argument));
			HttpResponseMessage response = _http.PostAsync("Zoom.aspx", new FormUrlEncodedContent(form)).Result;
			string result = response.Content.ReadAsStringAsync().Result;
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			Assert.StartsWith("0|", result);
			return result;
		}

		string Zoom(int from, int to) { return Callback(Argument("Zoom").Replace("'+from+'", from.ToString()).Replace("'+to+'", to.ToString())); }
		string Scroll(int step) { return Callback(Argument("ScrollX").Replace("'+step+'", step.ToString())); }
		string ZoomOut() { return Callback(Argument("ResetX")); }

		/// <summary>The tops of the columns the redrawn chart shows, left to right (the chart's image map).</summary>
		static int[] Columns(string html)
		{
			string map = Regex.Match(html, "<map name=\"Chart1ImageMap\"[\\s\\S]*?</map>").Value;
			return Regex.Matches(map, "coords=\"(\\d+),(\\d+),\\d+,\\d+\" title=\"Sales\"").Cast<Match>()
				.OrderBy(m => int.Parse(m.Groups[1].Value)).Select(m => int.Parse(m.Groups[2].Value)).ToArray();
		}

		/// <summary>Where a run of columns starts among all twelve; -1 when it is not a run of them.</summary>
		static int StartAmong(int[] all, int[] shown)
		{
			for (int i = 0; i + shown.Length <= all.Length; i++)
				if (all.Skip(i).Take(shown.Length).SequenceEqual(shown))
					return i;
			return -1;
		}

		[Fact]
		public void ZoomCallbackNarrowsTheAxisViewAndZoomingOutRestoresIt()
		{
			int[] all = Columns(_page);
			Assert.Equal(12, all.Length);

			int[] zoomed = Columns(Zoom(100, 220));
			Assert.InRange(zoomed.Length, 2, 4);
			Assert.True(StartAmong(all, zoomed) > 0, "the zoomed chart shows a run of the months inside the year");

			Assert.Equal(all, Columns(ZoomOut()));
			Assert.Equal(all, Columns(_http.GetStringAsync("Zoom.aspx").Result));
		}

		[Fact]
		public void ScrollBarRendersForAZoomedAxisAndScrollMovesOneStepStoppingAtTheEnds()
		{
			int[] all = Columns(_page);
			Assert.DoesNotContain("_Tumb", _page);

			string zoomed = Zoom(100, 220);
			Assert.Contains("_Tumb", zoomed);
			// The thumb's drag code comes as script, its parentheses closed.
			string drag = Regex.Match(zoomed, @"\[javascript:\[!(\s*var ig = [\s\S]*?)!\]\]").Groups[1].Value;
			Assert.Contains("false ? index = 1 : index = 0;", drag);
			Assert.Equal(drag.Count(c => c == '('), drag.Count(c => c == ')'));
			Assert.Contains("_Bottom", zoomed);
			int[] view = Columns(zoomed);
			int start = StartAmong(all, view);

			int[] next = Columns(Scroll(1));
			Assert.Equal(view.Length, next.Length);
			int nextStart = StartAmong(all, next);
			Assert.InRange(nextStart, start + 1, start + view.Length);

			int[] last = next;
			for (int i = 0; i < 6; i++)
				last = Columns(Scroll(1));
			Assert.Equal(all.Skip(all.Length - view.Length), last);
			Assert.Equal(last, Columns(Scroll(1)));

			int[] first = last;
			for (int i = 0; i < 8; i++)
				first = Columns(Scroll(-1));
			Assert.Equal(all.Take(view.Length), first);

			// The page drawn again keeps the view and its scroll bar.
			string again = _http.GetStringAsync("Zoom.aspx").Result;
			Assert.Equal(first, Columns(again));
			Assert.Contains("_Tumb", again);
		}

		[Fact]
		public void SelectionRules_ReversedEndsZoomAlikeACollapsedSelectionAtZeroDoesNothingAndScrollNeedsAZoom()
		{
			int[] all = Columns(_page);
			Assert.Equal(all, Columns(Scroll(1)));
			Assert.Equal(all, Columns(Zoom(0, 0)));

			int[] forwards = Columns(Zoom(150, 300));
			ZoomOut();
			Assert.Equal(forwards, Columns(Zoom(300, 150)));
		}
	}
}
