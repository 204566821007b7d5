namespace SyvonixExchange
{
	/// <summary>The session server's client object: it issues the keys that open a session.</summary>
	public interface ISessionCom
	{
		/// <summary>A fresh single sign-on key for the login, "" when refused (see ExceptionNumber).</summary>
		string GetSSOKey(string SecureKey, string Login);

		/// <summary>Why the last call was refused, 0 when it was not.</summary>
		int ExceptionNumber { get; }
	}
}
