/*
 * Holds one ReleaseInfo behind a settable property, which callers read or replace whole.
 */
namespace AlvaNex.Entities
{
	public interface IReleaseInfoEntity
	{
		ReleaseInfo ReleaseInfo { get; set; }
	}
}
