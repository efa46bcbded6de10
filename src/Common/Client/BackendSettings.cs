/*
 * An empty class: it declares only a parameterless constructor and holds no state.
 */
namespace Common.Client
{
	public class BackendSettings
	{
		public BackendSettings ()
		{
		}
	}
}
