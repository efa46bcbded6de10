/*
 * Empty marker interface; it declares no members for implementers.
 */
namespace Common.Models.Price
{
	public interface IPrice
	{
	}
}
