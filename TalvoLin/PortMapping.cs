/*
 * Holds one requested port mapping: its local port, the external port asked for and the protocol,
 * plus the external port and status that internal callers record later. Status changes go through
 * SetMappingStatus, which clears the external port on Unmapped and notifies the shared PortMapper.
 */
namespace TalvoLin
{
	public class PortMapping
	{
		private ushort localPort;
		private ushort externalPort;
		private ushort desiredExternalPort;
		private PortMappingStatus mappingStatus;
		private PortMappingTransportProtocol transportProtocol;

		public PortMapping(ushort localPort, ushort desiredExternalPort, PortMappingTransportProtocol protocol)
		{
			this.localPort = localPort;
			this.desiredExternalPort = desiredExternalPort;
			this.transportProtocol = protocol;
			this.mappingStatus = PortMappingStatus.Unmapped;
		}

		public ushort LocalPort
		{
			get { return this.localPort; }
		}

		public ushort DesiredExternalPort
		{
			get { return this.desiredExternalPort; }
		}

		public PortMappingTransportProtocol TransportProtocol
		{
			get { return this.transportProtocol; }
		}

		public ushort ExternalPort
		{
			get { return this.externalPort; }
		}

		public PortMappingStatus MappingStatus
		{
			get { return this.mappingStatus; }
		}

		internal void SetExternalPort(ushort port)
		{
			this.externalPort = port;
		}

		internal void SetMappingStatus(PortMappingStatus newMappingStatus)
		{
			// Setting the same status again does nothing, so the mapper hears only real changes.
			if (this.mappingStatus != newMappingStatus)
			{
				this.mappingStatus = newMappingStatus;

				if (this.mappingStatus == PortMappingStatus.Unmapped)
				{
					// Zero marks that no external port is held.
					this.externalPort = 0;
				}

				PortMapper.SharedInstance.OnDidChangeMappingStatus(this);
			}
		}
	}
}
