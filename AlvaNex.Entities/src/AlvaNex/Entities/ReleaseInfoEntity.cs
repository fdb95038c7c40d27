namespace AlvaNex.Entities
{
	/// <summary>
	/// Release description downloaded beside the firmware zip.
	/// </summary>
	public class ReleaseInfoEntity : IReleaseInfoEntity, IReleaseInfoEntityFactory
	{
		public ReleaseInfo ReleaseInfo { get; set; }

		public IReleaseInfoEntity Factory()
		{
			return new ReleaseInfoEntity();
		}
	}
}
