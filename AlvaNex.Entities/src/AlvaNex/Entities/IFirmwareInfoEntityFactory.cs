/*
 * A parameterless factory hands out IFirmwareInfoEntity instances without exposing their concrete
 * type.
 */
namespace AlvaNex.Entities
{
	public interface IFirmwareInfoEntityFactory
	{
		IFirmwareInfoEntity Factory();
	}
}
