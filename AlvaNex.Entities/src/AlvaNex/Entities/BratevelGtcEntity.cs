namespace AlvaNex.Entities
{
	/// <summary>
	/// Link to the terms and conditions of one country and language.
	/// </summary>
	public class BratevelGtcEntity
	{
		public string CountryCode { get; set; }
		public string Language { get; set; }
		public string Link { get; set; }
	}
}
