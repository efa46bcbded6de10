using Common.Client.Controllers;

namespace Common.Client.Data
{
    /// <summary>
    /// The player's actions; they are sent through ApiController.PostAction (POST api/player/action).
    /// </summary>
    public class ActionManager
    {
        private readonly ApiController _api;

        public ActionManager(ApiController api)
        {
            _api = api;
        }
    }
}
