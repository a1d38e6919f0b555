namespace TalvoLin
{
	/// <summary>
	/// Unmapped is the zero value, so a default status reads as Unmapped.
	/// </summary>
	public enum PortMappingStatus
	{
		Unmapped,
		Trying,
		Mapped
	}
}
