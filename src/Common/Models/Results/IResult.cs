/*
 * Empty marker interface; it declares no members for implementers.
 */
namespace Common.Models.Results
{
	public interface IResult
	{
	}
}
