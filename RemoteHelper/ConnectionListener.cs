#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;

/// <summary>
/// Opens one listening socket per address of the local host and keeps only the most recently
/// accepted client socket.
/// </summary>
internal sealed class ConnectionListener
{
	public ConnectionListener()
	{
		SetListeners(new List<Socket>());
	}

	public delegate void ClientConnectedHandler(ClientConnection args);

	private ClientConnectedHandler connectedHandler;

	private List<Socket> listeners;

	protected List<Socket> GetListeners()
	{
		return this.listeners;
	}

	protected void SetListeners(List<Socket> value)
	{
		this.listeners = value;
	}


	private int port;

	public int GetPort()
	{
		return this.port;
	}

	internal void SetPort(int value)
	{
		this.port = value;
	}


	public void AddConnectedHandler(ClientConnectedHandler value)
	{
		ClientConnectedHandler oldhandler;
		ClientConnectedHandler currenthandler = this.connectedHandler;

		// Lock-free add: retry until no other thread replaced the handler between the read and the
		// swap.
		do
		{
			oldhandler = currenthandler;
			ClientConnectedHandler newhandler = (ClientConnectedHandler)Delegate.Combine(oldhandler, value);
			currenthandler = System.Threading.Interlocked.CompareExchange(ref this.connectedHandler, newhandler, oldhandler);
		}
		while (currenthandler != oldhandler);
	}

	public void RemoveConnectedHandler(ClientConnectedHandler value)
	{
		ClientConnectedHandler oldhandler;
		ClientConnectedHandler currenthandler = this.connectedHandler;

		// Same compare-and-swap loop as the add, so concurrent removals never lose another
		// subscriber.
		do
		{
			oldhandler = currenthandler;
			ClientConnectedHandler newhandler = (ClientConnectedHandler)Delegate.Remove(oldhandler, value);
			currenthandler = System.Threading.Interlocked.CompareExchange(ref this.connectedHandler, newhandler, oldhandler);
		}
		while (currenthandler != oldhandler);
	}


	private Socket clientSocket;

	protected Socket GetClientSocket()
	{
		return this.clientSocket;
	}

	protected void SetClientSocket(Socket value)
	{
		this.clientSocket = value;
	}


	private bool isRunning;

	public bool GetIsRunning()
	{
		return this.isRunning;
	}

	public void SetIsRunning(bool value)
	{
		this.isRunning = value;
	}


	private bool isStopping;

	public bool GetIsStopping()
	{
		return this.isStopping;
	}

	public void SetIsStopping(bool value)
	{
		this.isStopping = value;
	}


	/// <summary>
	/// Finalizer runs Stop so the sockets are closed even when the owner never calls it.
	/// </summary>
	~ConnectionListener()
	{
		Stop();
	}


	public bool Start(ushort port, out Exception ex)
	{
		return StartListening(port, out ex);
	}

	// use int instead of Int16 or ushort to utilize native type and avoid conversions
	public bool StartListening(int port, out Exception ex)
	{
		try
		{
			SetPort(port);
			// Placeholder so the out parameter is set; on success the caller gets an empty
			// exception, not null.
			ex = new Exception();
			// Establish the local endpoint for the socket.
			IPHostEntry ipHostInfo = Dns.GetHostEntry(string.Empty);

			// Binds every address of this host, so both IPv4 and IPv6 clients can connect on the
			// same port.
			foreach (IPAddress ipAddress in ipHostInfo.AddressList)
			{
				IPEndPoint localEndPoint = new IPEndPoint(ipAddress, port);

				// Create a TCP/IP socket.
				Socket listener = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				// Kept so Stop can shut down every listener, also one that fails to bind.
				GetListeners().Add(listener);

				// Close returns at once and drops unsent data instead of waiting.
				LingerOption opt = new LingerOption(false, 0);	// no blocking when closing connection; a few retries might be terminated before still beeing sent

				listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, opt);
				listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				listener.NoDelay = false;
				listener.Ttl = 32;
				// Without turbo mode the receive buffer is only 120 bytes.
				listener.ReceiveBufferSize = Settings.GetInstance().GetTurboMode() ? 8192 : 120;
				listener.SendBufferSize = 8192;

				// Bind the socket to the local endpoint and 
				// listen for incoming connections.
				listener.Bind(localEndPoint);
				// Up to 10 pending connections queue before new ones are refused.
				listener.Listen(10);

				// Set up the callback to be notified when somebody requests
				// a new connection.
				listener.BeginAccept(new AsyncCallback(OnAccept), listener);
			}
			return true;
		}
		catch (Exception e)
		{
			ex = e;
			// unable to bind; the listeners made so far are closed.
			Stop();
			return false;
		}
	}

	/// <summary>
	/// Runs on a thread-pool thread; a newer client replaces the previous one, whose socket is
	/// closed first.
	/// </summary>
	public void OnAccept(IAsyncResult result)
	{
		Socket listener = (Socket)result.AsyncState;
		try
		{
			// Get the connection.
			Socket client = listener.EndAccept(result);

			// Handle the connection; listeners accept on separate pool threads, so one replaces the
			// client at a time.
			lock (this)
			{
				if (GetClientSocket() != null)
				{
					GetClientSocket().Close();
					GetClientSocket().Dispose();
					SetClientSocket(null);
				}
				SetClientSocket(client);
			}

			// Throws when no handler is registered; the catch below swallows that and the accepted
			// client is not announced.
			connectedHandler(new ClientConnection(listener, client));
		}
		catch
		{
			// no error handling
		}
		finally
		{
			// Set up the callback to be notified when somebody requests another connection, unless
			// Stop has closed the listener.
			if (!GetIsStopping())
				listener.BeginAccept(new AsyncCallback(OnAccept), listener);
		}
	}

	/// <summary>
	/// Errors are swallowed at every step so one bad socket does not stop the rest from closing.
	/// </summary>
	public void Stop()
	{
		// closing the listeners should release the client socket, however just to be sure; make sure it is closed
		SetIsStopping(true);
		try
		{
			if (GetClientSocket() != null)
			{
				try
				{
					GetClientSocket().Close();
				}
				catch
				{
				}
			}

			if (GetListeners() != null)
			{
				foreach (Socket socket in GetListeners())
				{
					try
					{
						// Shutdown on a listening socket usually throws; that is ignored so Close
						// still runs for that listener.
						try
						{
							socket.Shutdown(SocketShutdown.Both);
						}
						catch
						{
						}
						socket.Close();
					}
					catch
					{
					}
				}
			}
		}
		catch
		{
		}
	}
}
#pragma warning restore 1591
