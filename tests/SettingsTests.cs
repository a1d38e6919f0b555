using System;
using Microsoft.Win32;
using Xunit;

// The tests share the registry, the console and the listening ports, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SettingsTests
{
	/// <summary>
	/// A Settings made as at the program's first use, with no current key and, when oldUuid is
	/// given, the older version's key, holding oldUuid as its id unless that is empty.
	/// </summary>
	private static Settings NewSettings(string oldUuid)
	{
		Settings.GetInstance();
		Registry.CurrentUser.DeleteSubKeyTree("Software\\Remote HD", false);
		if (oldUuid != null)
		{
			RegistryKey old = Registry.CurrentUser.CreateSubKey("Software\\RemoteJr\\RemoteHelper");
			if (oldUuid != "")
				old.SetValue("uuid", oldUuid);
		}
		return (Settings)Activator.CreateInstance(typeof(Settings), true);
	}

	[Fact]
	public void DefaultsSetValuesAndGeneratedUuid()
	{
		Settings settings = NewSettings(null);
		Guid uuid;
		Assert.True(Guid.TryParse(settings.GetUuid(), out uuid));
		Assert.Equal(32700, settings.GetPort());
		Assert.False(settings.GetEnableDiscovery());

		DateTime reported = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
		settings.SetPort(4000);
		settings.SetEnableDiscovery(true);
		settings.SetLastReported(reported);
		settings.SetPassword("secret");
		settings.SetPassword(null);
		Assert.Equal(4000, settings.GetPort());
		Assert.True(settings.GetEnableDiscovery());
		Assert.Equal(reported, settings.GetLastReported());
		Assert.Equal("", settings.GetPassword());
	}

	[Fact]
	public void IdOfTheOlderKeyIsCarriedOver()
	{
		Settings settings = NewSettings("old-id");
		Assert.Equal("old-id", settings.GetUuid());
		Assert.Null(Registry.CurrentUser.OpenSubKey("Software\\RemoteJr"));

		// An older key without an id gives a fresh one.
		Guid uuid;
		Assert.True(Guid.TryParse(NewSettings("").GetUuid(), out uuid));
		Assert.Null(Registry.CurrentUser.OpenSubKey("Software\\RemoteJr"));
	}
}
