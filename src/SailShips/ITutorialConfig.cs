/*
 * Finds tutorial step data, and the segment that holds a step, by step number.
 */
namespace SailShips
{
    public interface ITutorialConfig
    {
        TutorialStepData GetDataByStep(int step);
        TutorialSegment GetSegmentByStep(int step);
    }
}
