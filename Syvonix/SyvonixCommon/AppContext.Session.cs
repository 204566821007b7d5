using System;
using System.Collections.Generic;
using System.Web;
using SyvonixSurvey;
using SyvonixUsers;

namespace SyvonixCommon
{
	/// <summary>
	/// The sessions of the application's users: a session is known by its token and ends after
	/// SessionTimeout without use. The user and the survey opened belong to the current request.
	/// </summary>
	public static partial class AppContext
	{
		private const string COOKIE_NAME = "SyvonixSession";
		public static readonly TimeSpan SessionTimeout = TimeSpan.FromMinutes(20);

		private class Session
		{
			public int UserId;
			public DateTime LastUse;
		}

		private static readonly Dictionary<string, Session> m_Sessions = new Dictionary<string, Session>();
		private static bool m_CookieSession;

		[ThreadStatic] private static Dictionary<string, object> m_ThreadItems;

		private static object GetItem(string Key)
		{
			if (HttpContext.Current != null) return HttpContext.Current.Items[Key];
			object value = null;
			if (m_ThreadItems != null) m_ThreadItems.TryGetValue(Key, out value);
			return value;
		}

		private static void SetItem(string Key, object Value)
		{
			if (HttpContext.Current != null) { HttpContext.Current.Items[Key] = Value; return; }
			if (m_ThreadItems == null) m_ThreadItems = new Dictionary<string, object>();
			m_ThreadItems[Key] = Value;
		}

		/// <summary>The session token is also kept in a cookie, so that a page finds its session again.</summary>
		public static void EnableCookieSession()
		{
			m_CookieSession = true;
		}

		/// <summary>Opens a session for the user; gives its token.</summary>
		public static string CreateSession(User MyUser)
		{
			if (MyUser == null) return string.Empty;
			string token = Guid.NewGuid().ToString("N");
			lock (m_Sessions)
				m_Sessions[token] = new Session { UserId = MyUser.Id, LastUse = DateTime.Now };
			SetItem("User", MyUser);
			if (m_CookieSession && HttpContext.Current != null)
				HttpContext.Current.Response.Cookies.Set(new HttpCookie(COOKIE_NAME, token) { HttpOnly = true });
			return token;
		}

		/// <summary>Carries on the session of a token: a new token, or "" when the token is unknown or expired.</summary>
		public static string CreateSession(string AuthenticityToken)
		{
			Session session;
			lock (m_Sessions)
			{
				if (string.IsNullOrEmpty(AuthenticityToken) || !m_Sessions.TryGetValue(AuthenticityToken, out session)) return string.Empty;
				m_Sessions.Remove(AuthenticityToken);
			}
			if (DateTime.Now - session.LastUse > SessionTimeout) return string.Empty;
			return CreateSession(new User(session.UserId));
		}

		/// <summary>The user of the current request (or of the session cookie).</summary>
		public static User GetUser()
		{
			User user = (User)GetItem("User");
			if (user == null && m_CookieSession && HttpContext.Current != null)
			{
				HttpCookie cookie = HttpContext.Current.Request.Cookies[COOKIE_NAME];
				Session session = null;
				lock (m_Sessions)
					if (cookie != null && m_Sessions.TryGetValue(cookie.Value, out session) && DateTime.Now - session.LastUse <= SessionTimeout)
						session.LastUse = DateTime.Now;
					else session = null;
				if (session != null) SetItem("User", user = new User(session.UserId));
			}
			return user;
		}

		/// <summary>Opens the survey of these settings for the current request.</summary>
		public static void OpenSurvey(ISurveySettings SurveySettings)
		{
			SetItem("SurveySettings", SurveySettings);
		}

		/// <summary>The settings of the survey opened, null when none is.</summary>
		public static ISurveySettings CurrentSurvey
		{
			get { return (ISurveySettings)GetItem("SurveySettings"); }
		}

		/// <summary>The product's results folder, SyvonixVista beside the application's folder (served as ../SyvonixVista/).</summary>
		public static string VistaPath
		{
			get { return System.IO.Path.GetFullPath(System.IO.Path.Combine(ApplicationPath ?? ".", "..", "SyvonixVista")); }
		}

		/// <summary>A path under the results folder (VistaPath) as a URL relative to it ('/' separators).</summary>
		public static string GetPathAsUrl(string Path)
		{
			string root = VistaPath;
			if (Path.StartsWith(root, StringComparison.OrdinalIgnoreCase)) Path = Path.Substring(root.Length);
			return Path.Replace('\\', '/').TrimStart('/');
		}
	}
}
