#pragma warning disable 1591

/// <summary>
/// Has no members or behaviour.
/// </summary>
internal sealed class PlaceholderMarker
{
	public PlaceholderMarker()
	{
	}
}

#pragma warning restore 1591
