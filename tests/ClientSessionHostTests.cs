using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using Xunit;

public class ClientSessionHostTests
{
	[Fact]
	public void ProgramLogsClientsAnnouncesThePcAndStopsOnCtrlC()
	{
		// The program gets a home of its own, with the settings that a user sets in Mono's registry.
		string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		string key = Path.Combine(home, ".mono/registry/CurrentUser/software/remote hd/remotehelper");
		Directory.CreateDirectory(key);
		int port = ConnectionListenerTests.FreePort();
		File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"Port\" type=\"int\">" + port
			+ "</value><value name=\"EnableDiscovery\" type=\"int\">1</value></values>");

		// script gives the program a terminal (of a kind that Mono's console knows, whatever runs the
		// tests), where Ctrl-C reaches it as it does a user's; exec leaves no shell between them that
		// Ctrl-C would end.
		ProcessStartInfo start = new ProcessStartInfo("script", "-qefc \"exec mono '" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RemoteHelper.exe") + "'\" /dev/null");
		start.UseShellExecute = false;
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.EnvironmentVariables["HOME"] = home;
		start.EnvironmentVariables["TERM"] = "xterm";
		BlockingCollection<string> output = new BlockingCollection<string>();
		using (Process program = Process.Start(start))
		{
			program.OutputDataReceived += (sender, e) => { if (e.Data != null) output.Add(e.Data); };
			program.BeginOutputReadLine();
			try
			{
				WaitFor(output, "Listening on port " + port);
				WaitFor(output, "Published \"");
				using (TcpClient client = new TcpClient("127.0.0.1", port))
					WaitFor(output, "Client connected from " + client.Client.LocalEndPoint);
				program.StandardInput.Write("\x03");
				program.StandardInput.Flush();
				WaitFor(output, "Withdrawn \"");
				Assert.True(program.WaitForExit(10000));
				Assert.Equal(0, program.ExitCode);
			}
			finally
			{
				if (!program.HasExited)
					program.Kill();
				Directory.Delete(home, true);
			}
		}
	}

	private static void WaitFor(BlockingCollection<string> output, string text)
	{
		string line;
		do
		{
			Assert.True(output.TryTake(out line, 15000), "no line with " + text);
		}
		while (!line.Contains(text));
	}
}
