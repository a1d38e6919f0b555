#pragma warning disable 1591

namespace RemoteHelper.Data
{
	/// <summary>
	/// The gesture kind carried in byte 0 of a gesture packet.
	/// </summary>
	public enum GestureType : byte
	{
		None = 0,
		Pan = 1,
		Zoom = 2
	}
}
#pragma warning restore 1591
