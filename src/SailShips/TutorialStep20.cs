namespace SailShips
{
    public class TutorialStep20 : TutorialStep
    {
    }
}
