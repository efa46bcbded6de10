/*
 * Drives the tutorial: it starts at a step index, decides whether a UI element may be clicked, and
 * exposes the current battle settings. Bootstrapper reads IsActive, StartBattle and Mode from it,
 * and Net reads IsActive and MapBattle.
 */
using System;

namespace SailShips
{
    public interface ITutorialHandler
    {
        event EventHandler TutorialDone;
        event EventHandler<EventArgsGeneric<ITutorialStep>> StepChanged;
        bool BadPhotonConnection { get; set; }
        bool IsActive { get; }
        bool Paused { get; set; }
        MapsBattle MapBattle { get; }
        int Mode { get; }
        int MaxPlayers { get; }
        bool StartBattle { get; }
        void Initialize();
        void Start(int stepIndex);
        bool CanClick(UIEnums e, int id);
        void CloseAllTutorial();
        TutorialEnums GetSegmentStartingStep(TutorialEnums stepIndex);
    }
}
