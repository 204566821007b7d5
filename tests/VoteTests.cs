/*
 * Drives the vote site over HTTP the way a browser would. Each test saves a poll through
 * savevote.aspx, votes on index.aspx and reads the results from the total label, the chart's image
 * map and its embedded PNG. Every post first gets the page and sends its hidden fields back with
 * it. The site is shared by the whole class, so each test starts by saving its own poll and
 * expects that poll's total to start at zero.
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
	/// <summary>
	/// Class fixture: xUnit builds one per test class, so all tests share one running site, which
	/// is disposed once they have all run.
	/// </summary>
	public class VoteSite : IDisposable
	{
		public readonly Site Site = new Site("008_vote");

		public void Dispose() { Site.Dispose(); }
	}

	/// <summary>008_vote over HTTP: making polls, voting, the results chart and the web service.</summary>
	[Collection("008_vote")]
	public class VoteTests : IClassFixture<VoteSite>
	{
		readonly Site _site;

		public VoteTests(VoteSite fixture) { _site = fixture.Site; }

		HttpResponseMessage Send(HttpMethod method, string path, HttpContent content = null)
		{
			// Read whole, so that the connection goes back to the pool.
			HttpResponseMessage response = _site.Http.SendAsync(new HttpRequestMessage(method, path) { Content = content }).Result;
			// Buffering the whole body means the response can still be read after the connection
			// has gone back to the pool.
			response.Content.LoadIntoBufferAsync().Wait();
			return response;
		}

		string Page(string path)
		{
			HttpResponseMessage response = Send(HttpMethod.Get, path);
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			return response.Content.ReadAsStringAsync().Result;
		}

		/// <summary>Gets the page, then posts it back with its hidden fields and the given fields.</summary>
		HttpResponseMessage PostBack(string path, params string[] fields)
		{
			// The hidden fields come from a fresh GET, so the form posted back carries that page's
			// current state.
			string page = Page(path);
			var form = new List<KeyValuePair<string, string>>();
			// Only names starting with two underscores are copied, and their values are
			// HTML-decoded because they were read from attribute text.
			foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*name=\"(__\\w+)\"[^>]*value=\"([^\"]*)\""))
				form.Add(new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
			// The fields are read as name, value, name, value; an odd count makes fields[i + 1]
			// throw.
			for (int i = 0; i < fields.Length; i += 2)
				form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
			return Send(HttpMethod.Post, path, new FormUrlEncodedContent(form));
		}

		string MakePoll(string text, string votetype)
		{
			// Button1 is the save button. A votetype of "0" gives radio buttons on index.aspx and
			// "1" gives check boxes, as the tests below expect.
			HttpResponseMessage response = PostBack("savevote.aspx", "vote", text, "votetype", votetype, "Button1", "保存");
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			return response.Content.ReadAsStringAsync().Result;
		}

		static string Total(string index)
		{
			// Returns an empty string when the label is missing, which then fails the equality
			// checks.
			return Regex.Match(index, "<span id=\"label1\">([^<]*)</span>").Groups[1].Value;
		}

		/// <summary>The map areas of the chart: (tool tip, href, coordinates).</summary>
		static List<(string ToolTip, string Href, int[] Coords)> Areas(string view)
		{
			// The pattern expects the attributes in the order coords, title, alt, href; any area
			// written in another order is skipped.
			return Regex.Matches(view, "<area shape=\"poly\" coords=\"([^\"]*)\" title=\"([^\"]*)\" alt=\"[^\"]*\" href=\"([^\"]*)\"").Cast<Match>()
				.Select(m => (WebUtility.HtmlDecode(m.Groups[2].Value), WebUtility.HtmlDecode(m.Groups[3].Value),
					m.Groups[1].Value.Split(',').Select(int.Parse).ToArray())).ToList();
		}

		static Bitmap Image(string view)
		{
			// The chart arrives inline as a base64 PNG in a data URI.
			string data = Regex.Match(view, "src=\"data:image/png;base64,([^\"]*)\"").Groups[1].Value;
			return new Bitmap(new MemoryStream(Convert.FromBase64String(data)));
		}

		/// <summary>A point inside a slice: halfway from its centre to the middle of its arc.</summary>
		static Point Inside(int[] coords)
		{
			// The first pair is the slice's centre and the remaining pairs trace its arc. With 10
			// values there are 5 points, so middle = 2 + 2 * ((5 - 1) / 2) = 6, the third of the
			// four arc points; averaging it with the centre gives the point halfway between.
			int middle = 2 + 2 * ((coords.Length / 2 - 1) / 2);
			return new Point((coords[0] + coords[middle]) / 2, (coords[1] + coords[middle + 1]) / 2);
		}

		[Fact]
		public void SavevoteStoresAPollThatIndexShows()
		{
			// As a browser posts the text box: no line break after the last line.
			string saved = MakePoll("Red\r\nGreen\r\nBlue", "0");
			Assert.Contains("投票已保存", saved);
			// A browser with script gets the validator on the text box.
			var request = new HttpRequestMessage(HttpMethod.Get, "savevote.aspx");
			request.Headers.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
			using (HttpResponseMessage response = _site.Http.SendAsync(request).Result)
				Assert.Contains("IsnullTextbox.controltovalidate = \"vote\"", response.Content.ReadAsStringAsync().Result);
			string index = Page("index.aspx");
			foreach (string choice in new[] { "Red", "Green", "Blue" })
				Assert.Matches("type=\"radio\" name=\"radio1\" value=\"" + choice + "\"", index);
			Assert.Equal("0", Total(index));

			// A trailing line break has to give the same three choices as the text without one.
			MakePoll("Tea\r\nCoffee\r\nMilk\r\n", "1");
			index = Page("index.aspx");
			for (int i = 0; i < 3; i++)
				Assert.Contains("name=\"check1$" + i + "\"", index);
			Assert.Matches(">Tea<[\\s\\S]*>Coffee<[\\s\\S]*>Milk<", index);
			Assert.Equal("0", Total(index));

			// Text with no choice in it is refused with the validator's message; the last poll stays.
			string blank = MakePoll("\r\n", "0");
			Assert.Contains(">请输入投票选项</span>", blank);
			Assert.DoesNotContain("投票已保存", blank);
			Assert.Matches(">Tea<[\\s\\S]*>Coffee<[\\s\\S]*>Milk<", Page("index.aspx"));

			// Button2 leads to the voting page.
			HttpResponseMessage next = PostBack("savevote.aspx", "Button2", "去投票");
			Assert.Equal(HttpStatusCode.Found, next.StatusCode);
			Assert.EndsWith("/index.aspx", next.Headers.Location.OriginalString);
		}

		[Fact]
		public void VotingAddsOneToEachChosenChoice()
		{
			MakePoll("Red\r\nGreen\r\nBlue\r\n", "0");
			// A successful vote answers with script that opens the results page.
			string voted = PostBack("index.aspx", "radio1", "Green", "Button1", "投票").Content.ReadAsStringAsync().Result;
			Assert.Contains("window.open('voteview.aspx'", voted);
			Assert.Equal("1", Total(Page("index.aspx")));
			Assert.Equal(new[] { "Green: 1 人投票" }, Areas(Page("voteview.aspx")).Select(a => a.ToolTip));

			MakePoll("Tea\r\nCoffee\r\nMilk\r\n", "1");
			// Each check box posts under its own index-suffixed name, so this ticks the first and
			// third choices.
			PostBack("index.aspx", "check1$0", "Tea", "check1$2", "Milk", "Button1", "投票");
			Assert.Equal("2", Total(Page("index.aspx")));
			Assert.Equal(new[] { "Tea: 1 人投票", "Milk: 1 人投票" }, Areas(Page("voteview.aspx")).Select(a => a.ToolTip));
		}

		[Fact]
		public void VoteviewChartsOneSlicePerChoiceAndExplodesTheChosenOne()
		{
			MakePoll("Tea\r\nCoffee\r\nMilk\r\n", "1");
			PostBack("index.aspx", "check1$0", "Tea", "check1$1", "Coffee", "check1$2", "Milk", "Button1", "投票");
			PostBack("index.aspx", "check1$1", "Coffee", "check1$2", "Milk", "Button1", "投票");
			PostBack("index.aspx", "check1$2", "Milk", "Button1", "投票");

			string view = Page("voteview.aspx");
			var areas = Areas(view);
			Assert.Equal(new[] { "Tea: 1 人投票", "Coffee: 2 人投票", "Milk: 3 人投票" }, areas.Select(a => a.ToolTip));
			Assert.Equal(new[] { "voteview.aspx?pointIndex=0", "voteview.aspx?pointIndex=1", "voteview.aspx?pointIndex=2" }, areas.Select(a => a.Href));
			Color[] colors;
			using (Bitmap image = Image(view))
				colors = areas.Select(a => { Point p = Inside(a.Coords); return image.GetPixel(p.X, p.Y); }).ToArray();
			// Three different colours show that each sample point falls on its own slice, and
			// ruling out white shows none fell on the background.
			Assert.Equal(3, colors.Distinct().Count());
			Assert.DoesNotContain(Color.FromArgb(255, 255, 255, 255), colors);

			// Asking for pointIndex=1 explodes the second slice: the first slice's coordinates
			// stay the same, while the second slice's centre moves.
			string exploded = Page("voteview.aspx?pointIndex=1");
			var moved = Areas(exploded);
			Assert.Equal(areas[0].Coords, moved[0].Coords);
			Assert.NotEqual(areas[1].Coords.Take(2), moved[1].Coords.Take(2));
			using (Bitmap image = Image(exploded))
			{
				Point p = Inside(moved[1].Coords);
				Assert.Equal(colors[1], image.GetPixel(p.X, p.Y));
				// Near the pie's centre the slice has moved away.
				int[] c = areas[1].Coords;
				// This repeats the arc-midpoint index from Inside and samples a tenth of the way
				// from the old centre, where the moved slice no longer reaches.
				int mid = 2 + 2 * ((c.Length / 2 - 1) / 2);
				Assert.NotEqual(colors[1], image.GetPixel(c[0] + (c[mid] - c[0]) / 10, c[1] + (c[mid + 1] - c[1]) / 10));
			}
		}

		[Fact]
		public void SavevoteSkipsBlankLinesAndKeepsAtMostElevenChoices()
		{
			// Both the empty line and the line holding only a space are dropped, leaving two radio
			// buttons.
			MakePoll("A\r\n\r\n \r\nB\r\n", "0");
			string index = Page("index.aspx");
			Assert.Equal(2, Regex.Matches(index, "name=\"radio1\"").Count);

			// Fourteen lines go in, but only c1 to c11 become choices.
			MakePoll(string.Concat(Enumerable.Range(1, 14).Select(i => "c" + i + "\r\n")), "0");
			index = Page("index.aspx");
			Assert.Equal(11, Regex.Matches(index, "name=\"radio1\"").Count);
			Assert.Contains("value=\"c11\"", index);
			Assert.DoesNotContain("value=\"c12\"", index);
		}

		[Fact]
		public void AVoteWithNothingChosenCountsNothing()
		{
			MakePoll("Red\r\nGreen\r\n", "0");
			// Button1 is posted with no choice selected, and the total has to stay at zero.
			PostBack("index.aspx", "Button1", "投票");
			Assert.Equal("0", Total(Page("index.aspx")));
			MakePoll("Tea\r\nCoffee\r\n", "1");
			PostBack("index.aspx", "Button1", "投票");
			Assert.Equal("0", Total(Page("index.aspx")));
		}
	}
}
