/*
 * Empty marker interface, implemented by the abstract Reward base.
 */
namespace Common.Models.Reward
{
	public interface IReward
	{
	}
}
