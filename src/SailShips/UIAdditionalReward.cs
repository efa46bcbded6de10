using UnityEngine;

namespace SailShips
{
	/// <summary>
	/// Rewarded-video offers; the server tells how many views are left today.
	/// </summary>
	public class UIAdditionalReward : MonoBehaviour
	{
		/// <summary>
		/// Answer of POST api/player/adv: Foo is the number of rewarded views left today.
		/// </summary>
		public class AdvDailyResponse
		{
			public int Foo { get; set; }
		}
	}
}
