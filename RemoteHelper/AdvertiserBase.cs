#pragma warning disable 1591

/// <summary>
/// Base of the discovery advertisers; ServiceAdvertiser overrides nothing from it.
/// </summary>
internal abstract class AdvertiserBase
{
}
#pragma warning restore 1591
