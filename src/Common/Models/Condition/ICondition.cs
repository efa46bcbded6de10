/*
 * Empty marker interface; it declares no members for implementers.
 */
namespace Common.Models.Condition
{
	public interface ICondition
	{
	}
}
