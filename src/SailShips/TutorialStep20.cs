namespace SailShips
{
    /// <summary>
    /// Last step of the store segment: finishing it sails into the second battle, as step 3 does into the first.
    /// </summary>
    public class TutorialStep20 : TutorialStep3
    {
    }
}
