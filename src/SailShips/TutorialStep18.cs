/*
 * Adds nothing to TutorialStep; this step keeps all of its base behaviour.
 */
namespace SailShips
{
    public class TutorialStep18 : TutorialStep
    {
    }
}
