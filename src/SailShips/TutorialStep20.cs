namespace SailShips
{
    /// <summary>
    /// Last step of the store segment: finishing it sails into the second battle.
    /// </summary>
    public class TutorialStep20 : TutorialStep
    {
        public override void Done()
        {
            base.Done();
            App.GoToBattle(BattleMode);
        }
    }
}
