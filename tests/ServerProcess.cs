using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

/// <summary>The server stand-in, started for the test run the way the README starts it for play: its own process
/// on this machine, with http_proxy pointing the game's fixed hosts at it (set before the game's first WWW).</summary>
public static class ServerProcess
{
	static Process process;
	static int port;

	[ModuleInitializer]
	public static void StartForTheRun()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		Start();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
	}

	/// <summary>Starts the server with empty state and waits until it answers.</summary>
	public static void Start()
	{
		string dll = Path.Combine(AppContext.BaseDirectory, "Server.dll");
		process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:{port}") { RedirectStandardOutput = true, UseShellExecute = false });
		process.BeginOutputReadLine();
		for (int i = 0; i < 100; i++)
		{
			try { using (new TcpClient("127.0.0.1", port)) return; }
			catch (SocketException) { Thread.Sleep(100); }
		}
	}

	/// <summary>While the action runs, every request gets this page (status 200) in place of the server's answer, as
	/// from a proxy's error page.</summary>
	public static void Answering(string page, Action action)
	{
		Stop();
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(() =>
		{
			try
			{
				while (true)
					using (var client = listener.AcceptTcpClient())
					{
						var stream = client.GetStream();
						stream.ReadAtLeast(new byte[8192], 1);
						stream.Write(Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + Encoding.UTF8.GetByteCount(page) + "\r\nConnection: close\r\n\r\n" + page));
					}
			}
			catch (SocketException) { }
		}) { IsBackground = true }.Start();
		try { action(); }
		finally
		{
			listener.Stop();
			Start();
		}
	}

	public static void Stop()
	{
		if (process == null || process.HasExited) return;
		process.Kill(true);
		process.WaitForExit();
	}
}
