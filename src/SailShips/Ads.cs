using System;
using UnityEngine.Advertisements;

namespace SailShips
{
	/// <summary>
	/// Shows the game's ads; a rewarded video reports how it ended.
	/// </summary>
	public class Ads
	{
		public const string RewardedPlacement = "rewardedVideo";

		public void ShowRewarded(Action<ShowResult> onResult)
		{
			if (!Advertisement.IsReady(RewardedPlacement))
			{
				onResult(ShowResult.Failed);
				return;
			}
			Advertisement.Show(RewardedPlacement, new ShowOptions { resultCallback = onResult });
		}
	}
}
