using UnityEngine.UI;

namespace SailShips
{
	/// <summary>
	/// A tappable area of a window; it is bound like a button, through its onClick.
	/// </summary>
	public class Tapper : Button
	{
	}
}
