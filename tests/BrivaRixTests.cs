/*
 * Drives an AJAX handler and a portfolio page of one served site over HTTP and checks their JSON
 * and HTML answers. Requests go from Send (a GET carrying a Referer) through Ask, which keeps the
 * first element of the JSON array the handler returns. Login, Token and Act build on Ask to get a
 * fresh authenticity token before an action. A used token is refused, so tests that make several
 * calls pass each answer's "token" on to the next call. Page and Values decode a display's nested
 * JSON page and turn a row's values into text such as "3 2 5" for plain string asserts.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Http;
using SyvonixCommon;
using SyvonixSecurity.Cryptography;
using Xunit;

namespace Tests
{
	/// <summary>006_BrivaRix's site, served once for its tests.</summary>
	public class BrivaRixSite : IDisposable
	{
		/// <summary>
		/// One site for the whole "BrivaRix" collection, so its tests share its data and sessions.
		/// </summary>
		public readonly Site Site = new Site("006_BrivaRix");

		public void Dispose() { Site.Dispose(); }
	}

	/// <summary>
	/// ICollectionFixture makes xUnit build BrivaRixSite once for every class in this collection
	/// and dispose it after the last of their tests.
	/// </summary>
	[CollectionDefinition("BrivaRix")]
	public class BrivaRixCollection : ICollectionFixture<BrivaRixSite> { }

	[Collection("BrivaRix")]
	public class BrivaRixTests
	{
		const string Handler = "AjaxEmbedHandler.aspx";
		/// <summary>
		/// The Referer that Send and Ask give by default; RefererIsChecked shows that any other
		/// page is refused.
		/// </summary>
		const string Allowed = "http://127.0.0.1:8006/page.html";
		readonly Site _site;

		public BrivaRixTests(BrivaRixSite fixture) { _site = fixture.Site; }

		/// <summary>
		/// A null referer sends no Referer header at all, which makes the handler answer with an
		/// HTML page instead of JSON.
		/// </summary>
		HttpResponseMessage Send(string query, string referer = Allowed)
		{
			var request = new HttpRequestMessage(HttpMethod.Get, Handler + "?" + query);
			if (referer != null) request.Headers.Referrer = new Uri(referer);
			// Blocks on the task, so each test's requests run one after another.
			return _site.Http.SendAsync(request).Result;
		}

		/// <summary>The handler's answer [{success, data, token}].</summary>
		Hashtable Ask(string query, string referer = Allowed)
		{
			string text = Send(query, referer).Content.ReadAsStringAsync().Result;
			// The cast gives null when the text is not a JSON array, for example an HTML page, and
			// the assert then fails with the raw text as its message.
			var answer = JSON.JsonDecode(text) as ArrayList;
			Assert.True(answer != null, text);
			return (Hashtable)answer[0];
		}

		/// <summary>
		/// The cast assumes JSON.JsonDecode boxes numbers as double; 1 counts as success and any
		/// other number as failure.
		/// </summary>
		static bool Success(Hashtable a) => (double)a["success"] == 1;

		/// <summary>Logs in as the browser would: the password ciphered with getEncAl's key.</summary>
		Hashtable Login(string login, string password)
		{
			// The script must name the key before the password is ciphered with it.
			var script = Send("action=getEncAl&key=k7");
			Assert.Equal("text/javascript", script.Content.Headers.ContentType.MediaType);
			Assert.Contains("\"k7\"", script.Content.ReadAsStringAsync().Result);
			// The cipher is sent with the key name and a hyphen in front of it; login and password
			// go into the query unescaped.
			string cipher = "k7-" + new CryptographyEngine(CryptographyEngine.AlgorithmType.FlyingCaptaINpaaaN).Encrypt(password, "k7");
			return Ask("action=login&login=" + login + "&password=" + cipher);
		}

		/// <summary>
		/// Each call logs in again, so every token it returns is a new one.
		/// </summary>
		string Token() => (string)Login("analyst", "Secret1")["token"];

		[Fact]
		public void RefererIsChecked()
		{
			var page = Send("action=getSurveys", null);
			Assert.Equal("text/html", page.Content.Headers.ContentType.MediaType);
			Assert.Contains("AJAX request", page.Content.ReadAsStringAsync().Result);

			var refused = Ask("action=getSurveys", "http://elsewhere.example/page.html");
			Assert.False(Success(refused));
			Assert.Equal("error.pageNotAllowedToQuery", refused["data"]);
		}

		[Fact]
		public void LoginGivesTokenOrTellsWhy()
		{
			var ok = Login("analyst", "Secret1");
			Assert.True(Success(ok));
			// A session token is 32 lowercase hex digits.
			Assert.Matches("^[0-9a-f]{32}$", (string)ok["token"]);

			Assert.Equal("error.incorrectLoginOrPwd", Login("analyst", "Secret2")["data"]);
			Assert.Equal("error.licenseExpired", Login("expired", "Secret2")["data"]);

			var noToken = Ask("action=getSurveys");
			// With no token the answer still comes back, with "requireLogin" in place of a token.
			Assert.Equal("requireLogin", noToken["token"]);
		}

		/// <summary>
		/// Each case gives a query and two fragments its data must hold; an empty second fragment
		/// always passes, because every string contains "".
		/// </summary>
		[Theory]
		[InlineData("action=getSurveys", "\"name\":\"Brands\"", "\"name\":\"Transport\"")]
		[InlineData("action=getProfiles&survey=1", "\"name\":\"Main\"", "\"name\":\"Brands\"")]
		[InlineData("action=getQuestions&survey=1&profile=Main", "\"shortcut\":\"gender\"", "\"shortcut\":\"brand\"")]
		[InlineData("action=getQuestions&survey=Brands&parentNode=-1", "\"shortcut\":\"profile\", \"caption\":\"Profile\", \"children\":true", "\"shortcut\":\"aware\"")]
		[InlineData("action=getResponses&survey=1&question=aware&verbose=true", "\"name\":\"Alpha\", \"type\":0, \"entryCode\":\"1\", \"count\":6", "\"entryCode\":\"3\", \"count\":4")]
		[InlineData("action=getSubPopulations&survey=1", "\"name\":\"Men\"", "\"name\":\"Under 55\"")]
		[InlineData("action=getWaves&survey=1", "\"name\":\"Spring\"", "\"name\":\"Autumn\"")]
		[InlineData("action=getUniverses&survey=1", "\"id\":3, \"name\":\"Under 55\"", "")]
		[InlineData("action=getWeightings&survey=1", "\"name\":\"Gender balance\"", "")]
		[InlineData("action=getLevels&survey=1", "\"name\":\"Brands loop\", \"questionsInLevel\":\"aware\"", "")]
		[InlineData("action=getChartTemplates", "\"name\":\"Columns\"", "\"name\":\"Pie\"")]
		[InlineData("action=getTabStyles", "\"name\":\"Classic\"", "\"name\":\"Blue lines\"")]
		[InlineData("action=getXTabSettings", "\"name\":\"Counts and column %\"", "\"name\":\"Counts only\"")]
		[InlineData("action=getPortfolios&survey=1", "\"name\":\"Brand report\"", "")]
		[InlineData("action=getPortfolioItems&survey=1&portfolio=Brand%20report", "\"name\":\"Brand by gender\"", "\"name\":\"Awareness by age\"")]
		[InlineData("action=getCalculations", "\"name\":\"Count\", \"code\":1", "\"name\":\"Column %\", \"code\":2")]
		[InlineData("action=getCalculatedQuestions&survey=1", "\"shortcut\":\"youngAlpha\"", "")]
		public void ListsWhatTheDatabaseHolds(string query, string first, string second)
		{
			var answer = Ask("authenticityToken=" + Token() + "&" + query);
			Assert.True(Success(answer), (string)answer["data"]);
			Assert.Contains(first, (string)answer["data"]);
			Assert.Contains(second, (string)answer["data"]);
		}

		[Fact]
		public void UnknownSurveyIsRefused()
		{
			Assert.Equal("error.cannotFoundSurvey", Ask("authenticityToken=" + Token() + "&action=getQuestions&survey=99")["data"]);
		}

		[Fact]
		public void LoadLocaleRedirectsToTheScript()
		{
			// Sent without a Referer: the redirect needs none.
			var answer = Send("action=loadLocale&locale=en-GB", null);
			// Found is only seen because _site.Http does not follow redirects.
			Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
			string script = answer.Headers.Location.OriginalString;
			Assert.StartsWith("/Scripts/Locale/en-GB.js?dmy=", script);
			Assert.Contains("error.licenseExpired", _site.Get(script));
		}

		// Faults in the rules the jobs rest on.

		[Fact]
		public void AccountRulesStayInForce()
		{
			Assert.Equal("error.passwordExpired", Login("oldpwd", "Secret3")["data"]);
			Assert.Equal("error.userAccountDisabled", Login("disabled", "Secret4")["data"]);
			Assert.Equal("error.incorrectLoginOrPwd", Login("nobody", "Secret1")["data"]);
		}

		[Fact]
		public void TokenIsRenewedAndTheOldOneRefused()
		{
			string first = Token();
			var answer = Ask("authenticityToken=" + first + "&action=getSurveys");
			Assert.True(Success(answer));
			string second = (string)answer["token"];
			Assert.NotEqual(first, second);
			// A token works once; the first one is refused after it has been used.
			Assert.Equal("error.invalidAuthenticityToken", Ask("authenticityToken=" + first + "&action=getSurveys")["data"]);
			Assert.True(Success(Ask("authenticityToken=" + second + "&action=getSurveys")));
		}

		[Fact]
		public void UserOwnAuthenticityTokenOpensASession()
		{
			// A token made up by the user, not one from login, is taken and exchanged for a
			// 32-hex-digit session token; a token made up the same way but not known is refused.
			var answer = Ask("authenticityToken=intranet-5f2c9a71&action=getSurveys");
			Assert.True(Success(answer));
			Assert.Matches("^[0-9a-f]{32}$", (string)answer["token"]);
			Assert.Equal("error.invalidAuthenticityToken", Ask("authenticityToken=intranet-unknown&action=getSurveys")["data"]);
		}

		[Fact]
		public void ListsFollowTheirRules()
		{
			string token = Token();
			// A deleted survey is neither listed nor opened, by id or by name; a survey without waves has none.
			var surveys = Ask("authenticityToken=" + token + "&action=getSurveys");
			Assert.DoesNotContain("Old poll", (string)surveys["data"]);
			// Each call uses the token from the previous answer, since
			// TokenIsRenewedAndTheOldOneRefused shows a used token is refused.
			var byName = Ask("authenticityToken=" + surveys["token"] + "&action=getProfiles&survey=Old%20poll");
			Assert.Equal("error.surveyDeleted", byName["data"]);
			var deleted = Ask("authenticityToken=" + byName["token"] + "&action=getProfiles&survey=3");
			Assert.Equal("error.surveyDeleted", deleted["data"]);
			var noWaves = Ask("authenticityToken=" + deleted["token"] + "&action=getWaves&survey=Transport");
			Assert.Equal("error.expectedSurfFile", noWaves["data"]);
			// Stored settings give their own calculations; an open question has no responses.
			var calcs = Ask("authenticityToken=" + noWaves["token"] + "&action=getCalculations&settings=Counts%20only");
			Assert.Contains("\"code\":1", (string)calcs["data"]);
			Assert.DoesNotContain("\"code\":2", (string)calcs["data"]);
			var open = Ask("authenticityToken=" + calcs["token"] + "&action=getResponses&survey=1&question=comment");
			Assert.Equal("error.expectedClosedQuestion", open["data"]);
			// A calculated question has no sub-questions (the question of the same number has).
			var calculated = Ask("authenticityToken=" + open["token"] + "&action=getCalculatedQuestions&survey=1");
			Assert.DoesNotContain("children", (string)calculated["data"]);
		}

		// Cross-tabs, search and interviews (on the seeded survey "Brands": 10 interviews).

		/// <summary>An action with a fresh token; parameters given as name, value pairs.</summary>
		Hashtable Act(params string[] pairs)
		{
			string query = "authenticityToken=" + Token();
			// Names and values alternate, so an odd count throws on pairs[i + 1]; only values are
			// escaped, so "Gender balance" is sent as "Gender%20balance".
			for (int i = 0; i < pairs.Length; i += 2) query += "&" + pairs[i] + "=" + Uri.EscapeDataString(pairs[i + 1]);
			return Ask(query);
		}

		/// <summary>The JSON page of a display: each row's "caption/calculation" and its values.</summary>
		static Hashtable Page(Hashtable answer)
		{
			Assert.True(Success(answer), (string)answer["data"]);
			// The answer's data is itself JSON text and is decoded a second time.
			return (Hashtable)JSON.JsonDecode((string)answer["data"]);
		}

		static string Values(Hashtable page, string caption, string calculation)
		{
			// Takes the first row that matches both caption and calculation; returns null when
			// none does, which lets tests check that a row is absent.
			foreach (Hashtable row in (ArrayList)page["rows"])
				if ((string)row["caption"] == caption && (string)row["calculation"] == calculation)
				{
					var values = new System.Collections.Generic.List<string>();
					// Invariant culture keeps the decimal point, so 4.5 prints as "4.5" and 60 as
					// "60".
					foreach (double v in (ArrayList)row["values"]) values.Add(v.ToString(System.Globalization.CultureInfo.InvariantCulture));
					return string.Join(" ", values);
				}
			return null;
		}

		static readonly string[] BrandByGender = { "action", "display", "survey", "1", "rows", "[\"brand\"]", "columns", "[\"gender\"]" };

		/// <summary>
		/// Copies into a new list, so the shared BrandByGender array is never changed.
		/// </summary>
		static string[] With(string[] first, params string[] more)
		{
			var all = new System.Collections.Generic.List<string>(first);
			all.AddRange(more);
			return all.ToArray();
		}

		[Fact]
		public void DisplayGivesTheCountsInJsonAndHtml()
		{
			var page = Page(Act(With(BrandByGender, "format", "json")));
			Assert.Equal("Preferred brand by Gender", page["title"]);
			// Values go men, women, total: Alpha is 3 + 2 = 5, and its column % is 3/5 = 60, 2/5 =
			// 40, 5/10 = 50.
			Assert.Equal("3 2 5", Values(page, "Alpha", "Count"));
			Assert.Equal("0 2 2", Values(page, "Gamma", "Count"));
			Assert.Equal("60 40 50", Values(page, "Alpha", "Column %"));
			Assert.Equal("5 5 10", Values(page, "Total", "Count"));

			string html = (string)Act(BrandByGender)["data"];
			Assert.StartsWith("<table class=\"xtab\">", html);
			Assert.Contains("<tr><th>Alpha</th><td class=\"calculation\">Count</td><td>3</td><td>2</td><td>5</td></tr>", html);
			Assert.Contains("<td>60.0%</td>", html);
		}

		[Fact]
		public void SubPopulationWeightingAndScriptChangeTheNumbers()
		{
			// The young (18-34): interviews 1, 2, 8, 10.
			var young = Page(Act(With(BrandByGender, "format", "json", "subPopulation", "{\"script\":\"??age?? has {1}\"}")));
			Assert.Equal("2 1 3", Values(young, "Alpha", "Count"));
			Assert.Equal("2 2 4", Values(young, "Total", "Count"));
			// Men weigh 1.5, women 0.5.
			var weighted = Page(Act(With(BrandByGender, "format", "json", "weighting", "Gender balance")));
			// 3 men × 1.5 = 4.5 and 2 women × 0.5 = 1, total 5.5; the column bases are 5 × 1.5 =
			// 7.5 and 5 × 0.5 = 2.5, giving 60, 40 and 5.5/10 = 55.
			Assert.Equal("4.5 1 5.5", Values(weighted, "Alpha", "Count"));
			Assert.Equal("60 40 55", Values(weighted, "Alpha", "Column %"));
			// The calculation name and its new script are split by "§"; counts 3, 2, 5 become 31,
			// 21, 51.
			var scripted = Page(Act(With(BrandByGender, "format", "json", "changeScriptOfCalculation", "Count§count * 10 + 1")));
			Assert.Equal("31 21 51", Values(scripted, "Alpha", "Count"));
		}

		[Fact]
		public void UnknownQuestionShortcutIsRefused()
		{
			Assert.Equal("error.noQuestionsDefined", Act("action", "display", "survey", "1", "rows", "[\"nope\"]")["data"]);
		}

		[Fact]
		public void GetPagesListsOnePagePerEdgeResponse()
		{
			string[] byAge = With(BrandByGender, "edges", "[\"age\"]");
			// Clone keeps byAge as a display query; index 1 holds the value of the "action" pair.
			string[] list = (string[])byAge.Clone();
			list[1] = "getPages";
			var pages = (ArrayList)JSON.JsonDecode((string)Act(list)["data"]);
			// One page for each of the three age responses; pages[2] is the last of them.
			Assert.Equal(3, pages.Count);
			Assert.Equal("Preferred brand by Gender - 55 and over", ((Hashtable)pages[2])["name"]);
			// 55 and over: interviews 4 (woman, Gamma) and 7 (man, Beta).
			var last = Page(Act(With(byAge, "page", "2", "format", "json")));
			Assert.Equal("Preferred brand by Gender - 55 and over", last["title"]);
			Assert.Equal("1 0 1", Values(last, "Beta", "Count"));
			Assert.Equal("0 1 1", Values(last, "Gamma", "Count"));
		}

		[Fact]
		public void SearchFindsAQuestionByPartOfItsCaption()
		{
			var found = Act("action", "search", "survey", "1", "pattern", "KNOWN");
			// "KNOWN" finds "Brands known", so the pattern is matched without regard to case.
			Assert.Equal("[{\"id\":5, \"key\":\"5\", \"shortcut\":\"aware\", \"caption\":\"Brands known\", \"type\":2}]", found["data"]);
		}

		[Fact]
		public void GetInterviewsPagesThroughTheAnswers()
		{
			// With pages counted from zero, page 1 of 3 per page holds the fourth to sixth
			// interviews, which agrees with id 5 in second place.
			var page = (Hashtable)JSON.JsonDecode((string)Act("action", "getInterviews", "survey", "1", "questions", "[\"gender\",\"aware\"]", "maxPerPage", "3", "page", "1")["data"]);
			Assert.Equal(10.0, page["total"]);
			var interviews = (ArrayList)page["interviews"];
			Assert.Equal(3, interviews.Count);
			var fifth = (Hashtable)interviews[1];
			Assert.Equal(5.0, fifth["id"]);
			// Several answers to one question come joined by ";".
			Assert.Equal("1;2;3", ((Hashtable)fifth["answers"])["aware"]);
			// Questions given as a bare shortcut, not as a JSON list, are answered as none given.
			Assert.Equal("error.cannotFoundQuestion", Act("action", "getInterviews", "survey", "1", "questions", "gender")["data"]);
		}

		// Faults in the cross-tab's rules.

		[Fact]
		public void CrossTabFollowsItsSettings()
		{
			// Stored settings "Counts only" show no totals and no percentages.
			var counts = Page(Act(With(BrandByGender, "format", "json", "settings", "Counts only")));
			// Only the men and women columns remain, with no total column.
			Assert.Equal(2, ((ArrayList)counts["columns"]).Count);
			Assert.Null(Values(counts, "Alpha", "Column %"));
			Assert.Null(Values(counts, "Total", "Count"));
			// A calculation asked by code; totals asked at the beginning.
			var rowPercent = Page(Act(With(BrandByGender, "format", "json", "calculations", "[3]", "settings", "{\"rows\":{\"total\":1}}")));
			Assert.Equal("Total", ((Hashtable)((ArrayList)rowPercent["rows"])[0])["caption"]);
			// Beta has 2 men and 1 woman: 2/3 = 66.67 and 1/3 = 33.33 of its row.
			Assert.Equal("66.67 33.33 100", Values(rowPercent, "Beta", "Row %"));
		}

		[Fact]
		public void CrossTabFiltersByUniverseWavesAndPortfolioItem()
		{
			// Universe "Under 55" leaves out interviews 4 and 7.
			var universe = Page(Act(With(BrandByGender, "format", "json", "universe", "Under 55")));
			// Ten interviews without interviews 4 and 7 leave 8, four in each column.
			Assert.Equal("4 4 8", Values(universe, "Total", "Count"));
			// Wave 2 (Autumn): interviews 6 to 10.
			var autumn = Page(Act(With(BrandByGender, "format", "json", "waves", "2")));
			Assert.Equal("2 3 5", Values(autumn, "Total", "Count"));
			// A portfolio item brings its stored definition.
			var item = Page(Act("action", "display", "survey", "1", "portfolioItem", "Brand report|Awareness by age", "format", "json"));
			Assert.Equal("Awareness by age", item["title"]);
			// Three age columns and a total: 3 + 3 + 0 = 6.
			Assert.Equal("3 3 0 6", Values(item, "Alpha", "Count"));
			// A chart template gives a chart page.
			Assert.StartsWith("<svg", (string)Act(With(BrandByGender, "chart", "Columns"))["data"]);
		}

		// The Portfolio page (seeded portfolio "Brand report", reader key b7Qk2xRv, items 1 and 2).

		const string Portfolio = "Portfolio.aspx?pr=b7Qk2xRv";

		/// <summary>The files of the result pages that the page lists, as URLs from the site's root.</summary>
		static System.Collections.Generic.List<string> ResultFiles(string page)
		{
			var files = new System.Collections.Generic.List<string>();
			// Captures the SyvonixVista path after "../" in each display link, so it can be
			// fetched from the site's root.
			foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(page, "<a href=\"#self\" onclick=\"display\\('\\.\\./(SyvonixVista/[^']+)'\\);\">"))
				files.Add(m.Groups[1].Value);
			return files;
		}

		[Fact]
		public void PortfolioPageListsItemsAndTheItemsResults()
		{
			string page = _site.Get(Portfolio);
			Assert.Contains("<h1>Brand report</h1>", page);
			Assert.Contains("href=\"Portfolio.aspx?pr=b7Qk2xRv&item=1\">Brand by gender</a>", page);
			Assert.Contains("href=\"Portfolio.aspx?pr=b7Qk2xRv&item=2\">Awareness by age</a>", page);

			string item = _site.Get(Portfolio + "&item=2");
			var files = ResultFiles(item);
			Assert.Single(files);
			Assert.Contains("src=\"Themes/Default/Table.png\"", item);
			string table = _site.Get(files[0]);
			Assert.Contains("<caption>Awareness by age</caption>", table);
			Assert.Contains("<tr><th>Alpha</th><td class=\"calculation\">Count</td><td>3</td><td>3</td><td>0</td><td>6</td></tr>", table);

			// An unknown reader key still gives a page, with a message in it.
			Assert.Contains("<p class=\"message\">Cannot load the portfolio</p>", _site.Get("Portfolio.aspx?pr=unknown"));
		}

		[Fact]
		public void PortfolioSubPopulationKeyFiltersTheCrossTab()
		{
			// The key of sub-population 1 (Men, survey 1), ciphered with the site's SyvonixSec128 setting.
			string secret = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(Site.Top, "006_BrivaRix/site/web.config"))
				.Descendants("add").First(a => (string)a.Attribute("key") == "SyvonixSec128").Attribute("value").Value;
			// Ciphers "1|1" with the value read from web.config, the same way the page is expected
			// to read the sp parameter.
			string key = FlyingCaptaINpaaaN.Encrypt("1|1", secret);
			string page = _site.Get(Portfolio + "&item=1&sp=" + key);
			Assert.Contains("<p class=\"subpopulation\">Men</p>", page);
			// The page's own links carry the same key (GetEncryptedKey gives back what GetFromEncryptedKey read).
			Assert.Contains("href=\"Portfolio.aspx?pr=b7Qk2xRv&sp=" + key + "&item=2\"", page);
			string table = _site.Get(ResultFiles(page)[0]);
			// Only men are left: 5 in the men column and 0 in the women column.
			Assert.Contains("<tr class=\"total\"><th>Total</th><td class=\"calculation\">Count</td><td>5</td><td>0</td><td>5</td></tr>", table);

			// A key that gives no known sub-population.
			Assert.Contains("<p class=\"message\">Cannot found the sub-population</p>", _site.Get(Portfolio + "&sp=00ff00ff"));
		}

		[Fact]
		public void PortfolioDownloadRedirectsToOneFileOfAllResults()
		{
			var answer = _site.Http.GetAsync(Portfolio + "&dwn=1").Result;
			Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
			// The single file the redirect points to holds the tables of both portfolio items.
			string file = _site.Get(answer.Headers.Location.OriginalString);
			Assert.Contains("<caption>Brand by gender</caption>", file);
			Assert.Contains("<caption>Awareness by age</caption>", file);
		}
	}
}
