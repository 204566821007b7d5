// Stands in for the product's session server (a separate sign-in program, not here), reached through
// SyvonixExchange.SessionComFactory by its ProgId. It reads the applications and logins it knows from
// App_Data/SessionServer.txt beside the site, and issues a fresh key for an active login whose licence runs.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using SyvonixCommon;
using SyvonixExchange;
using SyvonixSecurity.Cryptography;

namespace SessionServer
{
	[ProgId(SessionComFactory.PROG_ID)]
	public class SessionCom : ISessionCom
	{
		public int ExceptionNumber { get; private set; }

		public string GetSSOKey(string SecureKey, string Login)
		{
			ExceptionNumber = Check(SecureKey, Login);
			return ExceptionNumber == 0 ? Guid.NewGuid().ToString("N") : string.Empty;
		}

		private int Check(string SecureKey, string Login)
		{
			// The caller's secure key: <hashlist> with expired (OLE date), appname and appkey, encrypted with SyvonixSec128.
			string xml = new CryptographyEngine(CryptographyEngine.AlgorithmType.Rijndael128).Decrypt(SecureKey, AppSettings.GetInstance()[AppSettings.eKey.SyvonixSec128]);
			if (xml == string.Empty) return -500;
			XmlDocument oDoc = new XmlDocument();
			try { oDoc.LoadXml(xml); } catch (XmlException) { return -500; }
			double expired;
			if (!double.TryParse(Item(oDoc, "expired"), NumberStyles.Float, CultureInfo.InvariantCulture, out expired)
				|| DateTime.FromOADate(expired) < DateTime.Now) return -500;

			// Lines: "app <name> <key>" and "login <login> <active|deleted|disabled|locked> <licence end yyyy-MM-dd>"; # starts a comment.
			bool knownApp = false;
			string[] login = null;
			foreach (string line in File.ReadAllLines(Path.Combine(SyvonixCommon.AppContext.ApplicationPath, "App_Data", "SessionServer.txt")))
			{
				string[] f = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length == 3 && f[0] == "app" && f[1] == Item(oDoc, "appname") && f[2] == Item(oDoc, "appkey")) knownApp = true;
				if (f.Length == 4 && f[0] == "login" && f[1] == Login) login = f;
			}
			if (!knownApp) return -500;
			if (login == null) return -1;
			switch (login[2])
			{
				case "deleted": return -2;
				case "disabled": return -3;
				case "locked": return -5;
				case "active": break;
				default: return -999;
			}
			DateTime licenceEnd;
			if (!DateTime.TryParseExact(login[3], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out licenceEnd)
				|| licenceEnd < DateTime.Today) return -6;
			return 0;
		}

		private static string Item(XmlDocument Doc, string Key)
		{
			XmlNode oNode = Doc.SelectSingleNode("/hashlist/item[@key='" + Key + "']");
			return oNode == null ? string.Empty : oNode.InnerText;
		}
	}
}
