/*
 * Stores the current tutorial step and which steps have been passed.
 */
namespace SailShips
{
    public interface ITutorialProgress
    {
        TutorialEnums CurrentStep { get; set; }
        void SetStepPassed(TutorialEnums step);
        bool IsStepPassed(TutorialEnums step);
    }
}
