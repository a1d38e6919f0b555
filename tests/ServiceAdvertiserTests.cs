using System;
using System.IO;
using Xunit;

public class ServiceAdvertiserTests
{
	[Fact]
	public void PublishedRecordCarriesTheHostAndAFailureIsLogged()
	{
		Version version = typeof(ServiceAdvertiser).Assembly.GetName().Version;
		StringWriter output = new StringWriter();
		StringWriter errors = new StringWriter();
		// Console writers are process-wide, so the finally block restores them even if publishing
		// throws.
		TextWriter oldOutput = Console.Out;
		TextWriter oldErrors = Console.Error;
		Console.SetOut(output);
		Console.SetError(errors);
		try
		{
			// Publish writes the record to standard output, which is captured to check the TXT
			// entries.
			using (ServiceAdvertiser advertiser = new ServiceAdvertiser(32700, "test-uuid", "0A1B2C3D4E5F"))
				advertiser.Publish();
			// A TXT entry over 255 bytes cannot be encoded.
			new ServiceAdvertiser(32700, new string('u', 300), "").Publish();
		}
		finally
		{
			Console.SetOut(oldOutput);
			Console.SetError(oldErrors);
		}
		string published = output.ToString();
		Assert.Contains(" uuid=test-uuid ", published);
		// The version entry carries only major and minor, comma-separated.
		Assert.Contains(" vn=" + version.Major + "," + version.Minor + " ", published);
		Assert.Contains(" mac=0A1B2C3D4E5F ", published);
		Assert.Contains(" user=" + Environment.UserName, published);
		// A failed publish is logged to standard error, not thrown.
		Assert.Contains("Bonjour not available: ", errors.ToString());
	}
}
