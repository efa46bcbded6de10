namespace SailShips
{
    /// <summary>
    /// Last step before the first battle: finishing it sails into the battle of its mode.
    /// </summary>
    public class TutorialStep3 : TutorialStep
    {
        public override void Done()
        {
            base.Done();
            App.GoToBattle(BattleMode);
        }
    }
}
