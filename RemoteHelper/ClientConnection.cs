#pragma warning disable 1591

using System.Net.Sockets;

/// <summary>
/// A client accepted by ConnectionListener, with the listening socket that accepted it.
/// </summary>
internal sealed class ClientConnection
{
	private Socket listener;

	private Socket clientSocket;

	public ClientConnection(Socket listener, Socket clientSocket)
	{
		this.listener = listener;
		this.clientSocket = clientSocket;
	}

	public Socket GetClientSocket()
	{
		return this.clientSocket;
	}
}
#pragma warning restore 1591
