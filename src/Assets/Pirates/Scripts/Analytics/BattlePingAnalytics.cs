/*
 * Samples the network ping every PING_RATE_TIME seconds during a battle and, when the battle ends,
 * sends one analytics event with the average ping and the number of samples in each ping bucket.
 * BattleStarted clears old samples and starts a coroutine on Boot. The coroutine appends to
 * _battlePings until BattleFinished stops it. BattleFinished then sends the event only if at least
 * one sample exists, and clears the list again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SailShips;

namespace Assets.Pirates.Scripts.Analytics
{
    public class BattlePingAnalytics
    {
        public const float PING_RATE_TIME = 10; //seconds

        private const string EVENT_NAME = "PhotonNetwork.Ping";
        private const string PARAM_AVERAGE_PING = "average_ping";

        /// <summary>
        /// Each bucket is half-open, [minPing, maxPing), so a ping of exactly 50 counts in "50-150"
        /// and not in "0-50". The bounds touch, so a non-negative sample lands in exactly one
        /// bucket.
        /// </summary>
        private readonly PingStatistic[] _pingStatistics = 
        {
            new PingStatistic("0-50", 0, 50), 
            new PingStatistic("50-150", 50, 150), 
            new PingStatistic("150-250", 150, 250),
            new PingStatistic("250-500", 250, 500),
            new PingStatistic("500+", 500, int.MaxValue),
        };

        private List<int> _battlePings;
        private Coroutine _pingCoroutine;
        private WaitForSeconds _waitRateTime;

        public BattlePingAnalytics()
        {
            _battlePings = new List<int>(100);
            // Created once and yielded on every loop iteration, so sampling allocates nothing per
            // tick.
            _waitRateTime = new WaitForSeconds(PING_RATE_TIME);
        }

        public void BattleStarted()
        {
            // Reset stops any coroutine left from an earlier start, so calling BattleStarted twice
            // does not leave two samplers adding to the same list.
            Reset();
            _pingCoroutine = Boot.StartCoRoutine(PingCoroutine());
        }

        public void BattleFinished()
        {
            if (_pingCoroutine != null)
                Boot.StopCoRoutine(_pingCoroutine);

            // Needed because SendMetrics divides by the sample count.
            if(_battlePings.Count > 0)
                SendMetrics();

            Reset();
        }

        private void SendMetrics()
        {
            var data = new Dictionary<string, object>();
            // This is integer division, so the fraction is dropped: samples 45, 50 and 60 sum to
            // 155, and 155 / 3 gives 51.
            var avgPing = _battlePings.Sum(a => a) / (_battlePings.Count);
            Debug.Log($"average ping={avgPing}");
            data.Add(PARAM_AVERAGE_PING, avgPing);
            
            for (int i = 0; i < _pingStatistics.Length; i++)
            {
                PingStatistic pingStat = _pingStatistics[i];
                // Each bucket label, such as "0-50", becomes its own event parameter whose value
                // is the count of samples inside that bucket's range.
                data.Add(pingStat.paramName, _battlePings.Count(a => a >= pingStat.minPing && a < pingStat.maxPing));
            }
            
            AnalyticsData.Event(EVENT_NAME, data);
        }

        private void Reset()
        {
            _battlePings.Clear();
            if (_pingCoroutine != null)
                Boot.StopCoRoutine(_pingCoroutine);
        }

        private IEnumerator PingCoroutine()
        {
            while (true)
            {
                // The first sample is taken right away and the next ones follow each wait, so a
                // 25-second battle yields samples at 0, 10 and 20 seconds, which is 3 in all.
                _battlePings.Add(App.Net.GetPing());
                
                yield return _waitRateTime;
            }
        }
    }

    /// <summary>
    /// An immutable bucket description: the label used as the analytics parameter name and its
    /// lower (inclusive) and upper (exclusive) ping bounds.
    /// </summary>
    public class PingStatistic
    {
        public readonly string paramName;
        public readonly int minPing;
        public readonly int maxPing;

        public PingStatistic(string name, int minPing, int maxPing)
        {
            this.paramName = name;
            this.minPing = minPing;
            this.maxPing = maxPing;
        }
    }
}
