using System.Collections.Generic;
using TalvoLin;
using Xunit;

public class PortMappingTests
{
	[Fact]
	public void OnlyARealStatusChangeReachesTheSharedMapper()
	{
		PortMapping mapping = new PortMapping(5000, 6000, PortMappingTransportProtocol.TCP);
		List<string> seen = new List<string>();
		PortMapperDidChangeMappingStatusHandler handler = (sender, changed) =>
			seen.Add((sender == PortMapper.SharedInstance && changed == mapping) + " " + changed.MappingStatus + " " + changed.ExternalPort);
		PortMapper.SharedInstance.DidChangeMappingStatus += handler;
		try
		{
			// Changing only the external port raises no event.
			mapping.SetExternalPort(6000);
			mapping.SetMappingStatus(PortMappingStatus.Mapped);
			// Setting the status it already has raises nothing.
			mapping.SetMappingStatus(PortMappingStatus.Mapped);
			// Unmapping clears the external port, so the event reports 0.
			mapping.SetMappingStatus(PortMappingStatus.Unmapped);
		}
		finally
		{
			// The shared mapper outlives the test, so the handler is always removed.
			PortMapper.SharedInstance.DidChangeMappingStatus -= handler;
		}
		Assert.Equal(new[] { "True Mapped 6000", "True Unmapped 0" }, seen);
	}
}
