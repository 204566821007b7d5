using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
	/// <summary>A part's site served by scripts/serve.sh (the README's start command) on a free 127.0.0.1 port.</summary>
	public class Site : IDisposable
	{
		public static readonly string Top = FindTop();
		readonly Process _process;
		public readonly string Url;
		public readonly HttpClient Http;

		public Site(string part)
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			var info = new ProcessStartInfo("bash", "scripts/serve.sh " + part + " " + port)
			{
				WorkingDirectory = Top, UseShellExecute = false,
				RedirectStandardOutput = true, RedirectStandardError = true,
			};
			info.EnvironmentVariables["SKIP_BUILD"] = "1";
			_process = Process.Start(info);
			_process.OutputDataReceived += (s, e) => { };
			_process.ErrorDataReceived += (s, e) => { };
			_process.BeginOutputReadLine();
			_process.BeginErrorReadLine();
			Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = true, CookieContainer = new CookieContainer() })
			{ BaseAddress = new Uri(Url), Timeout = TimeSpan.FromSeconds(120) };
			for (int i = 0; i < 240; i++)
			{
				try
				{
					using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, port); return; }
				}
				catch (SocketException) { Thread.Sleep(250); }
			}
			throw new Exception("site " + part + " did not start");
		}

		public string Get(string path) => Http.GetStringAsync(path).Result;

		/// <summary>Posts a page back as a browser would: its hidden fields (view state …) with the given fields.</summary>
		public string PostBack(string path, string page, params string[] nameValues)
		{
			var form = new System.Collections.Generic.Dictionary<string, string>();
			foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(page,
				"<input[^>]*name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\"[^>]*type=\"hidden\"|<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				form[m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Value] = System.Net.WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[2].Value : m.Groups[4].Value);
			for (int i = 0; i < nameValues.Length; i += 2) form[nameValues[i]] = nameValues[i + 1];
			var response = Http.PostAsync(path, new FormUrlEncodedContent(form)).Result;
			return response.Content.ReadAsStringAsync().Result;
		}

		public void Dispose()
		{
			Http.Dispose();
			try { Process.Start("kill", "-TERM " + _process.Id).WaitForExit(); } catch { }
			_process.WaitForExit(10000);
		}

		static string FindTop()
		{
			var dir = AppDomain.CurrentDomain.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "Syvonix.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}
	}
}
