/*
 * A parameterless factory hands out IReleaseInfoEntity instances without exposing their concrete
 * type.
 */
namespace AlvaNex.Entities
{
	public interface IReleaseInfoEntityFactory
	{
		IReleaseInfoEntity Factory();
	}
}
