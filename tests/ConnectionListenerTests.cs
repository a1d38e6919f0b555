using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

// The tests run in a network namespace of their own, where this host's only address is loopback.
public class ConnectionListenerTests
{
	internal static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	private static ConnectionListener StartListener(int port)
	{
		ConnectionListener listener = new ConnectionListener();
		Exception ex;
		Assert.True(listener.Start((ushort)port, out ex), ex.ToString());
		return listener;
	}

	[Fact]
	public void NewestClientIsAnnouncedAndReplacesThePrevious()
	{
		int port = FreePort();
		BlockingCollection<ClientConnection> announced = new BlockingCollection<ClientConnection>();
		ConnectionListener listener = StartListener(port);
		listener.AddConnectedHandler(announced.Add);
		try
		{
			ClientConnection connection;
			TcpClient first = new TcpClient("127.0.0.1", port);
			Assert.True(announced.TryTake(out connection, 5000));
			Assert.Equal(first.Client.LocalEndPoint, connection.GetClientSocket().RemoteEndPoint);

			TcpClient second = new TcpClient("127.0.0.1", port);
			Assert.True(announced.TryTake(out connection, 5000));
			Assert.Equal(second.Client.LocalEndPoint, connection.GetClientSocket().RemoteEndPoint);

			// The listener closed its end of the first connection.
			first.ReceiveTimeout = 5000;
			Assert.Equal(0, first.GetStream().Read(new byte[1], 0, 1));
		}
		finally
		{
			listener.Stop();
		}
	}

	[Fact]
	public void StopRefusesLaterClientsAndNoLongerRearmsTheAccept()
	{
		int port = FreePort();
		ConnectionListener listener = StartListener(port);
		listener.Stop();
		Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));

		// Closing a listener completes its pending accept with that listener as the state. The test
		// host swallows what a thread-pool thread throws, so the completion is made here.
		Socket closed = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		closed.Close();
		listener.OnAccept(new TaskCompletionSource<object>(closed).Task);
	}

	[Fact]
	public void FailedStartLeavesNoSocketOpen()
	{
		int port = FreePort();
		TcpListener taken = new TcpListener(IPAddress.Loopback, port);
		taken.Start();
		try
		{
			Exception ex;
			// Sockets that earlier tests left to the finalizer are closed before counting.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			int open = Directory.GetFileSystemEntries("/proc/self/fd").Length;
			Assert.False(new ConnectionListener().Start((ushort)port, out ex));
			Assert.IsType<SocketException>(ex);
			Assert.Equal(open, Directory.GetFileSystemEntries("/proc/self/fd").Length);
		}
		finally
		{
			taken.Stop();
		}
	}
}
