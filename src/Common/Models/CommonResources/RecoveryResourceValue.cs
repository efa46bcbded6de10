/*
 * A per-player record of a recovery resource. It stores only the refill time and the Path of its
 * RecoveryResource definition, which it reads from static data on first use and caches. Reading
 * and changing both use that definition's time arithmetic.
 */
using System;
using Common.Models.CommonResources;
using Common.Models.Data;

namespace Common.Models.CommonResources
{
	public class RecoveryResourceValue : Resource
	{
		public DateTime Time { get; set; }
		public string Path { get; set; }

		RecoveryResource resource;

		public override int GetValue(IPlayerData player)
		{
			if (resource == null)
			{
				resource = player.StaticData.Read<RecoveryResource>(Path);
			}
			return (int)resource.GetValue(player, Time);
		}

		public override void Change(IPlayerData player, int count)
		{
			if (resource == null)
			{
				resource = player.StaticData.Read<RecoveryResource>(Path);
			}
			var value = resource.GetValue(player, Time);
			value += count;
			Time = resource.GetTime(player, value);
		}
	}
}
