/*
 * Tests the SSO web service of 003_BraleVo over HTTP. Each test passes a body and the appSettings
 * it needs to Serve, which rewrites web.config, starts the site, runs the body and then puts the
 * file's original bytes back. Call sends a GET to Authentication.asmx/<method> and reads errorCode
 * and result from the reply. Since every test edits the same web.config, the xUnit collection
 * attribute makes them run one after another rather than in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using SyvonixSecurity.Cryptography;
using Xunit;

namespace Tests
{
	/// <summary>003_BraleVo: the SSO web service served by its start command, each test with its own appSettings in web.config.</summary>
	[Collection("BraleVo site")]
	public class BraleVoTests
	{
		/// <summary>
		/// Namespace of the reply elements; Call and the SOAP test look up errorCode, result and
		/// authenticate inside it.
		/// </summary>
		static readonly XNamespace Ns = "http://sso.example/BraleVo/";
		static readonly string Config = Path.Combine(Site.Top, "003_BraleVo", "site", "web.config");
		/// <summary>
		/// Default value for SSOTrustKeysFilePath, written into web.config exactly as given.
		/// </summary>
		const string TrustKeys = "003_BraleVo/site/App_Data/TrustKeys.txt";

		// Serves the site with web.config's appSettings set as given (null removes a key), then restores web.config.
		static void Serve(Action<Site> test, string mode, string trustKeysFile = TrustKeys, string keyForTrustKey = "")
		{
			// The bytes are read before any edit so that the finally block restores the file
			// exactly, even if the body or the site start throws; otherwise the next test would
			// start from these settings.
			byte[] saved = File.ReadAllBytes(Config);
			try
			{
				XDocument doc = XDocument.Load(Config);
				var values = new Dictionary<string, string> { { "SSOAuthenticationMode", mode }, { "SSOTrustKeysFilePath", trustKeysFile }, { "SSOKeyForTrustKey", keyForTrustKey } };
				// ToList takes a copy first, because add.Remove() inside the loop would otherwise
				// change the sequence being enumerated. Only keys already in appSettings are
				// changed; a key absent from web.config is never added.
				foreach (XElement add in doc.Root.Element("appSettings").Elements("add").ToList())
				{
					string key = (string)add.Attribute("key");
					if (!values.ContainsKey(key)) continue;
					if (values[key] == null) add.Remove(); else add.SetAttributeValue("value", values[key]);
				}
				doc.Save(Config);
				// The site is disposed before finally restores web.config.
				using (var site = new Site("003_BraleVo"))
					test(site);
			}
			finally { File.WriteAllBytes(Config, saved); }
		}

		static (int code, string result) Call(Site site, string method, string query)
		{
			// The whole body is parsed as XML. A missing errorCode makes the int cast throw, while
			// a missing result gives null.
			XElement r = XElement.Parse(site.Get("Authentication.asmx/" + method + "?" + query));
			return ((int)r.Element(Ns + "errorCode"), (string)r.Element(Ns + "result"));
		}

		/// <summary>
		/// The trust key is escaped so any character of an encrypted key reaches the service
		/// unchanged; logins are passed as they are.
		/// </summary>
		static int Secure(Site site, string trustKey, string login)
			=> Call(site, "SecureAuthenticate", "TrustKey=" + Uri.EscapeDataString(trustKey) + "&UserLogin=" + login).code;

		static int Implicit(Site site, string login) => Call(site, "Authenticate", "UserLogin=" + login).code;

		[Fact]
		public void SecureAuthenticate_ExplicitMode_TrustKeyFromFileGivesKey()
		{
			Serve(site =>
			{
				var ok = Call(site, "SecureAuthenticate", "TrustKey=PortalTrustKey-7f3a91&UserLogin=alice");
				Assert.Equal(0, ok.code);
				Assert.Matches("^[0-9a-f]{32}$", ok.result);
				Assert.Equal(-100005, Secure(site, "NoSuchKey", "alice"));
				Assert.Equal(-100004, Secure(site, "", "alice"));
			}, "1");
			// With SSOKeyForTrustKey set, callers send their trust key encrypted with it.
			string encrypted = new CryptographyEngine(CryptographyEngine.AlgorithmType.Rijndael).Encrypt("PortalTrustKey-7f3a91", "partner-secret");
			Serve(site =>
			{
				Assert.Equal(0, Secure(site, encrypted, "alice"));
				Assert.Equal(-100009, Secure(site, "PortalTrustKey-7f3a91", "alice"));
			}, "1", keyForTrustKey: "partner-secret");
		}

		[Fact]
		public void Authenticate_ImplicitMode_KeyForActiveLoginAndCodePerState()
		{
			Serve(site =>
			{
				var ok = Call(site, "Authenticate", "UserLogin=alice");
				Assert.Equal(0, ok.code);
				Assert.Matches("^[0-9a-f]{32}$", ok.result);
				// Each login at a position is expected to give the code at the same position, for
				// example "nobody" gives -200002.
				Assert.Equal(new[] { -200002, -200003, -200004, -200005, -200006 },
					new[] { "nobody", "bob", "carol", "dave", "erin" }.Select(l => Implicit(site, l)).ToArray());
			}, "2");
		}

		[Fact]
		public void Service_AnswersSoapAndServesWsdl()
		{
			Serve(site =>
			{
				string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
					"<Authenticate xmlns=\"http://sso.example/BraleVo/\"><UserLogin>alice</UserLogin></Authenticate></soap:Body></soap:Envelope>";
				var request = new HttpRequestMessage(HttpMethod.Post, "Authentication.asmx") { Content = new StringContent(envelope, Encoding.UTF8, "text/xml") };
				request.Headers.Add("SOAPAction", "\"http://sso.example/BraleVo/Authenticate\"");
				HttpResponseMessage response = site.Http.SendAsync(request).Result;
				// Descendants searches the whole SOAP envelope; Single fails when there is no
				// authenticate element or more than one.
				XElement answer = XElement.Parse(response.Content.ReadAsStringAsync().Result).Descendants(Ns + "authenticate").Single();
				Assert.Equal(0, (int)answer.Element(Ns + "errorCode"));
				Assert.Matches("^[0-9a-f]{32}$", (string)answer.Element(Ns + "result"));

				XNamespace wsdl = "http://schemas.xmlsoap.org/wsdl/";
				XElement definitions = XElement.Parse(site.Get("Authentication.asmx?WSDL"));
				Assert.Equal(wsdl + "definitions", definitions.Name);
				// The operation names are sorted, so the order in which the WSDL lists them does
				// not affect the check.
				Assert.Equal(new[] { "Authenticate", "SecureAuthenticate" },
					definitions.Element(wsdl + "portType").Elements(wsdl + "operation").Select(o => (string)o.Attribute("name")).OrderBy(n => n).ToArray());
			}, "2");
		}

		[Theory]
		[InlineData("0", -100003)]
		[InlineData(null, -100000)]
		[InlineData("two", -100001)]
		public void Mode_DisabledMissingOrNotANumber_IsRefused(string mode, int code)
		{
			// A null mode removes the SSOAuthenticationMode key from web.config, which gives the
			// missing case.
			Serve(site => Assert.Equal(code, Implicit(site, "alice")), mode);
		}

		[Fact]
		public void ExplicitMode_NeedsTrustKeyAndLogin()
		{
			Serve(site =>
			{
				// Its own code, not the undefined trust keys file's (-100006).
				Assert.Equal(-100010, Secure(site, "PortalTrustKey-7f3a91", ""));
				Assert.Equal(-100004, Implicit(site, "alice"));
			}, "1");
		}

		[Fact]
		public void TrustKeysFile_PathMissingEmptyAndComments()
		{
			Serve(site => Assert.Equal(-100006, Secure(site, "PortalTrustKey-7f3a91", "alice")), "1", trustKeysFile: null);
			// GetTempFileName creates an empty file; adding ".none" names a path that does not
			// exist, which gives -100007.
			string file = Path.GetTempFileName();
			try
			{
				Serve(site => Assert.Equal(-100007, Secure(site, "PortalTrustKey-7f3a91", "alice")), "1", trustKeysFile: file + ".none");
				File.WriteAllText(file, "# no key yet\n\n");
				Serve(site => Assert.Equal(-100008, Secure(site, "PortalTrustKey-7f3a91", "alice")), "1", trustKeysFile: file);
				// "# OldKey" is only a comment, so OldKey is unknown; on the second line, the text
				// before # with its spaces trimmed yields NewKey.
				File.WriteAllText(file, "# OldKey\r\nNewKey  # since May\r\n");
				Serve(site =>
				{
					Assert.Equal(-100005, Secure(site, "OldKey", "alice"));
					Assert.Equal(0, Secure(site, "NewKey", "alice"));
				}, "1", trustKeysFile: file);
			}
			finally { File.Delete(file); }
		}
	}
}
