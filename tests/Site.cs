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
			var info = new ProcessStartInfo("setsid", "bash scripts/serve.sh " + part + " " + port)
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

		public void Dispose()
		{
			Http.Dispose();
			try { Process.Start("kill", "-TERM -" + _process.Id).WaitForExit(); } catch { }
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
