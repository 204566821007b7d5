using System;
using System.Collections;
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
		public readonly Site Site = new Site("006_BrivaRix");

		public BrivaRixSite()
		{
			// nginx answers before the application has started (502): wait for the application.
			for (int i = 0; i < 120; i++)
			{
				try { if (Site.Http.GetAsync("AjaxEmbedHandler.aspx").Result.StatusCode != HttpStatusCode.BadGateway) return; }
				catch (AggregateException) { }
				System.Threading.Thread.Sleep(500);
			}
		}

		public void Dispose() { Site.Dispose(); }
	}

	[CollectionDefinition("BrivaRix")]
	public class BrivaRixCollection : ICollectionFixture<BrivaRixSite> { }

	[Collection("BrivaRix")]
	public class BrivaRixTests
	{
		const string Handler = "AjaxEmbedHandler.aspx";
		const string Allowed = "http://127.0.0.1:8006/page.html";
		readonly Site _site;

		public BrivaRixTests(BrivaRixSite fixture) { _site = fixture.Site; }

		HttpResponseMessage Send(string query, string referer = Allowed)
		{
			var request = new HttpRequestMessage(HttpMethod.Get, Handler + "?" + query);
			if (referer != null) request.Headers.Referrer = new Uri(referer);
			return _site.Http.SendAsync(request).Result;
		}

		/// <summary>The handler's answer [{success, data, token}].</summary>
		Hashtable Ask(string query, string referer = Allowed)
		{
			string text = Send(query, referer).Content.ReadAsStringAsync().Result;
			var answer = JSON.JsonDecode(text) as ArrayList;
			Assert.True(answer != null, text);
			return (Hashtable)answer[0];
		}

		static bool Success(Hashtable a) => (double)a["success"] == 1;

		/// <summary>Logs in as the browser would: the password ciphered with getEncAl's key.</summary>
		Hashtable Login(string login, string password)
		{
			var script = Send("action=getEncAl&key=k7");
			Assert.Equal("text/javascript", script.Content.Headers.ContentType.MediaType);
			Assert.Contains("\"k7\"", script.Content.ReadAsStringAsync().Result);
			string cipher = "k7-" + new CryptographyEngine(CryptographyEngine.AlgorithmType.FlyingCaptaINpaaaN).Encrypt(password, "k7");
			return Ask("action=login&login=" + login + "&password=" + cipher);
		}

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
			Assert.Matches("^[0-9a-f]{32}$", (string)ok["token"]);

			Assert.Equal("error.incorrectLoginOrPwd", Login("analyst", "Secret2")["data"]);
			Assert.Equal("error.licenseExpired", Login("expired", "Secret2")["data"]);

			var noToken = Ask("action=getSurveys");
			Assert.Equal("requireLogin", noToken["token"]);
		}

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
			var answer = Send("action=loadLocale&locale=en-GB", null);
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
			Assert.Equal("error.invalidAuthenticityToken", Ask("authenticityToken=" + first + "&action=getSurveys")["data"]);
			Assert.True(Success(Ask("authenticityToken=" + second + "&action=getSurveys")));
		}

		[Fact]
		public void ListsFollowTheirRules()
		{
			string token = Token();
			// A deleted survey is neither listed nor opened; a survey without waves has none.
			var surveys = Ask("authenticityToken=" + token + "&action=getSurveys");
			Assert.DoesNotContain("Old poll", (string)surveys["data"]);
			var deleted = Ask("authenticityToken=" + surveys["token"] + "&action=getProfiles&survey=3");
			Assert.Equal("error.cannotFoundSurvey", deleted["data"]);
			var noWaves = Ask("authenticityToken=" + deleted["token"] + "&action=getWaves&survey=Transport");
			Assert.Equal("error.expectedSurfFile", noWaves["data"]);
			// Stored settings give their own calculations; an open question has no responses.
			var calcs = Ask("authenticityToken=" + noWaves["token"] + "&action=getCalculations&settings=Counts%20only");
			Assert.Contains("\"code\":1", (string)calcs["data"]);
			Assert.DoesNotContain("\"code\":2", (string)calcs["data"]);
			var open = Ask("authenticityToken=" + calcs["token"] + "&action=getResponses&survey=1&question=comment");
			Assert.Equal("error.expectedClosedQuestion", open["data"]);
		}
	}
}
