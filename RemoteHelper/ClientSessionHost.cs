#pragma warning disable 1591

using System;
using System.Net.NetworkInformation;
using System.Threading;

/// <summary>
/// The program's start: listens for the phone client on the configured port, announces the PC when
/// discovery is on, and runs until Ctrl-C.
/// </summary>
internal static class ClientSessionHost
{
	internal static void LogError(string format, params object[] args)
	{
		Console.Error.WriteLine(format, args);
	}

	[STAThread]
	private static int Main()
	{
		Settings settings = Settings.GetInstance();
		int port = settings.GetPort();
		ManualResetEvent stopRequested = new ManualResetEvent(false);
		Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
		{
			e.Cancel = true;
			stopRequested.Set();
		};

		ConnectionListener listener = new ConnectionListener();
		listener.AddConnectedHandler(delegate(ClientConnection client)
		{
			Console.WriteLine("Client connected from {0}", client.GetClientSocket().RemoteEndPoint);
		});
		Exception ex;
		if (!listener.Start((ushort)port, out ex))
		{
			LogError("Unable to listen on port {0}: {1}", port, ex);
			return 1;
		}
		Console.WriteLine("Listening on port {0}", port);

		ServiceAdvertiser advertiser = null;
		if (settings.GetEnableDiscovery())
		{
			advertiser = new ServiceAdvertiser(port, settings.GetUuid(), GetMacAddress());
			advertiser.Publish();
		}
		stopRequested.WaitOne();

		if (advertiser != null)
			advertiser.Dispose();
		listener.Stop();
		return 0;
	}

	/// <summary>
	/// The MAC address of the first running interface that is not loopback, or empty.
	/// </summary>
	private static string GetMacAddress()
	{
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
		{
			if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				return nic.GetPhysicalAddress().ToString();
		}
		return "";
	}
}
#pragma warning restore 1591
