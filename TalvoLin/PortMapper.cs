namespace TalvoLin
{
	public delegate void PortMapperDidChangeMappingStatusHandler(PortMapper sender, PortMapping mapping);

	/// <summary>
	/// The shared mapper that hears of every port mapping's status change.
	/// </summary>
	public class PortMapper
	{
		private static readonly PortMapper sharedInstance = new PortMapper();

		public static PortMapper SharedInstance
		{
			get { return sharedInstance; }
		}

		public event PortMapperDidChangeMappingStatusHandler DidChangeMappingStatus;

		internal void OnDidChangeMappingStatus(PortMapping mapping)
		{
			PortMapperDidChangeMappingStatusHandler handler = DidChangeMappingStatus;
			if (handler != null)
				handler(this, mapping);
		}
	}
}
