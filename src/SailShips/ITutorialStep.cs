/*
 * One tutorial step: it is set up from its config data, started, and signals completion through
 * StepDone. It also carries the battle to open, the next step and extra data, and can be skipped,
 * reverted, aborted or released.
 */
using System;
using System.Collections.Generic;

namespace SailShips
{
    public interface ITutorialStep
    {
        event EventHandler StepDone;
        TutorialEnums TypeStep { get; }
        MapsBattle MapBattle { get; }
        int BattleMode { get; }
        int MaxPlayers { get; }
        bool StartBattle { get; }
        bool IsFinishSegment { get; }
        int NextStep { get; }
        Dictionary<string, object> AdditionalData { get; }
        void Initialize(TutorialStepData data);
        void Start();
        bool CanClick(UIEnums e, int id);
        void HandleDisconnect();
        bool CanBeReverted();
        void AbortWait();
        void Release();
        void Skip();
        void Done();
    }
}
