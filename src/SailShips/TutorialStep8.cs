/*
 * A tutorial step that adds nothing to its TutorialStep base.
 */
namespace SailShips
{
    public class TutorialStep8 : TutorialStep
    {
    }
}
