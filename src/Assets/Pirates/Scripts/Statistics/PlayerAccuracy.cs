/*
 * Counts shots and hits during the current battle and merges them into accuracy statistics for
 * many battles, which are saved as JSON in the "player_accuracy" setting. The constructor loads
 * those statistics and caches their accuracy. AddShoot and AddHit increment the per-battle
 * counters. OnBattleFinished merges the counters with a limit of 50 battles, refreshes the cache,
 * saves, and then zeroes the counters.
 */
using Utf8Json;
using SailShips;
using Warship.Runtime.IO;

namespace Assets.Pirates.Scripts.Statistics
{
    public class PlayerAccuracy
    {
        public double Accuracy => 
            _accuracyCachedValue;

        private const int BATTLES_AMOUNT_FOR_ACCURACY = 50;
        private const string ACCURACY_DATA = "player_accuracy";

        private BattleAccuracy _battleAccuracy;
        private SettingVar _playerAccuracyData;
        private double _accuracyCachedValue;
        private BattlesAccuracyStatistics _battlesAccuracyStatistics;

        public PlayerAccuracy()
        {
            // The default "{}" means that on the first run an empty statistics object is
            // deserialized instead of failing on an empty string.
            _playerAccuracyData = new SettingVar(ACCURACY_DATA, "{}");
            _battlesAccuracyStatistics = JsonSerializer.Deserialize<BattlesAccuracyStatistics>(_playerAccuracyData.Str);
            _accuracyCachedValue = _battlesAccuracyStatistics.GetAccuracy();
            _battleAccuracy = new BattleAccuracy
            {
                hits = 0,
                shoots = 0,
            };
        }

        public void OnBattleFinished()
        {
            // Battles with no shots leave the stored statistics, the cached value and the saved
            // setting untouched.
            if (_battleAccuracy.shoots > 0)
            {
                _battlesAccuracyStatistics.AddAccuracy(_battleAccuracy, BATTLES_AMOUNT_FOR_ACCURACY);
                _accuracyCachedValue = _battlesAccuracyStatistics.GetAccuracy();
                Save();
            }

            // This runs even when the battle was skipped, so stray hits never carry over into the
            // next battle.
            _battleAccuracy.Reset();
        }

        public void AddHit()
        {
            _battleAccuracy.hits++;
        }

        public void AddShoot()
        {
            _battleAccuracy.shoots++;
        }

        private void Save()
        {
            _playerAccuracyData.SetStr(JsonSerializer.ToJsonString(_battlesAccuracyStatistics));
        }
    }
}
