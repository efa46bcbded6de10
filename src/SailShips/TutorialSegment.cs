/*
 * An inspector-edited group of step data. Initialize stores the first step's type as _startStep,
 * which TutorialHandler restarts from after a disconnect when _resetIfDisconnect is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SailShips
{
    [Serializable]
    public class TutorialSegment
    {
        public string description;
        [Header("сброс прогресса в случае дисконнекта")]
        public bool _resetIfDisconnect;
        [Header("пропуск сегмента при плохом коннекте к фотону")]
        public bool skipIfBadConnection;
        [HideInInspector]
        public TutorialEnums _startStep;

        /// <summary>
        /// Needs at least one step; an empty _steps list throws here.
        /// </summary>
        public void Initialize()
        {
            _startStep = _steps[0]._typeStep;
        }
        
        public List<TutorialStepData> _steps = new List<TutorialStepData>();
    }
}
