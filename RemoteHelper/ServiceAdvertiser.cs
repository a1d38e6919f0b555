#pragma warning disable 1591

using System;
using System.Net;
using ZeroconfService;

/// <summary>
/// Announces this PC over Bonjour with a TXT record describing the host, user and program version.
/// </summary>
internal sealed class ServiceAdvertiser : AdvertiserBase, IDisposable
{
	private NetService service;
	private int port;
	private string macAddress;
	private string uuid;
	private bool bonjourPromptShown;

	internal ServiceAdvertiser(int port, string uuid, String macAddress)
	{
		this.port = port;
		this.uuid = uuid;
		this.macAddress = macAddress;
		this.bonjourPromptShown = false;
	}

	private NetService CreateService()
	{
		// The service type must match what the remote app browses for, or the PC is not
		// discovered.
		NetService service = new NetService("local.", "_pkfrcontrol1._tcp", Dns.GetHostName(), port);
		System.Reflection.AssemblyName assembly = System.Reflection.Assembly.GetExecutingAssembly().GetName();

		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
		dict.Add("uuid", uuid);
		dict.Add("os", "pc");
		dict.Add("model", "Windows");
		dict.Add("type", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor));
		// Uses a comma between major and minor, e.g. version 2.5 gives "2,5".
		dict.Add("vn", assembly.Version.Major + "," + assembly.Version.Minor);
		dict.Add("mac", macAddress);
		dict.Add("user", Environment.UserName);

		service.setTXTRecordData(NetService.DataFromTXTRecordDictionary(dict));

		return service;
	}

	public void Publish()
	{
		try
		{
			if (service != null)
			{
				service.Dispose();
				service = null;
			}
			service = CreateService();
			service.Publish();
		}
		catch (System.Threading.ThreadAbortException)
		{
			// ok, normal
		}
		catch (Exception ex)
		{
			ClientSessionHost.LogError("Bonjour not available: {0}", ex);
			// The download prompt shows at most once per advertiser, and only when the failure
			// comes from Bonjour.
			if (!bonjourPromptShown && ex.Source != null && ex.Source.Contains("Bonjour"))
			{
				bonjourPromptShown = true;
				System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show(
						"Remote Helper uses Apple Bonjour to provide automatic discovery of your PC. Apple Bonjour can installed by either installing iTunes or by installing Bonjour for Windows.\n" +
						"Would you like to download Bonjour for Windows?", "Error enabling automatic discovery", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation,
						System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
				if (res == System.Windows.Forms.DialogResult.Yes)
				{
					System.Diagnostics.Process.Start("http://support.apple.com/downloads/Bonjour_for_Windows");
				}
			}
		}
	}

	#region IDisposable
	/// <summary>
	/// The service reference stays set after disposal, so a second call disposes it again.
	/// </summary>
	public void Dispose()
	{
		if (service != null)
		{
			service.Dispose();
			System.GC.SuppressFinalize(this);
		}
	}
	#endregion
}
#pragma warning restore 1591
