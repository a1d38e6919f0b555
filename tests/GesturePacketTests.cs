using System;
using RemoteHelper.Data;
using Xunit;

public class GesturePacketTests
{
	[Fact]
	public void TypeAndCoordinatesComeFromTwelveBytesAndAShortPacketKeepsTheDefaults()
	{
		byte[] data = new byte[12];
		data[0] = (byte)GestureType.Zoom;
		// Type is byte 0, and X and Y are floats at offsets 4 and 8.
		BitConverter.GetBytes(1.5f).CopyTo(data, 4);
		BitConverter.GetBytes(-2.25f).CopyTo(data, 8);
		GesturePacket packet = new GesturePacket(data);
		Assert.Equal(GestureType.Zoom, packet.GetGestureType());
		Assert.Equal(1.5f, packet.GetX());
		Assert.Equal(-2.25f, packet.GetY());

		// Eleven bytes is one short of twelve, so every field keeps its default.
		GesturePacket shortPacket = new GesturePacket(new byte[] { 1, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1 });
		Assert.Equal(GestureType.None, shortPacket.GetGestureType());
		Assert.Equal(0f, shortPacket.GetX());
		Assert.Equal(0f, shortPacket.GetY());
	}
}
