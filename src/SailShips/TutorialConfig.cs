/*
 * Holds the tutorial's segments in an asset and finds steps by number. A step's data is found by
 * first locating the segment that lists the step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SailShips
{
    /// <summary>
    /// The tutorial's segments and steps (Resources/configs/tutorial_config).
    /// </summary>
    public class TutorialConfig : ScriptableObject, ITutorialConfig
    {
        public List<TutorialSegment> _segments = new List<TutorialSegment>();

        public TutorialStepData GetDataByStep(int step)
        {
            var segment = GetSegmentByStep(step);
            if (segment == null)
            {
                return null;
            }

            // Both lookups return null when no segment lists the step, because List.Find returns
            // null when nothing matches.
            return segment._steps.Find(s => (int) s._typeStep == step);
        }

        public TutorialSegment GetSegmentByStep(int step)
        {
            return _segments.Find(segment => segment._steps.Exists(s => (int) s._typeStep == step));
        }

        /// <summary>
        /// Segments are initialized each time the asset is enabled, such as when Resources.Load
        /// loads it.
        /// </summary>
        private void OnEnable()
        {
            foreach (var segment in _segments)
            {
                segment.Initialize();
            }
        }
    }
}
