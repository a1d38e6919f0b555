namespace TalvoLin
{
	public enum PortMappingTransportProtocol
	{
		UDP = 1,
		TCP = 2,
		/// <summary>
		/// Both is UDP and TCP combined bitwise: 1 | 2 = 3.
		/// </summary>
		Both = 3
	}
}
