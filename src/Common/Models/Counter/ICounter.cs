/*
 * Empty marker interface; it declares no members for implementers.
 */
namespace Common.Models.Counter
{
	public interface ICounter
	{
	}
}
