using System;
using System.Collections.Generic;
using Common.Client.Controllers;
using Common.Client.IO;
using Common.Models.Results;

namespace Common.Client.Data
{
    /// <summary>
    /// Sends player actions (POST api/player/action) by name and parameters.
    /// </summary>
    public class ActionManager
    {
        private readonly ApiController _api;

        public ActionManager(ApiController api)
        {
            _api = api;
        }

        public void Post(string action, Dictionary<string, object> parameters, Action<TransactionResult> onResult)
        {
            _api.PostAction(new ActionRequest { Action = action, Params = parameters }, onResult);
        }

        public ITransactionResult PostSync(string action, Dictionary<string, object> parameters)
        {
            return _api.PostActionSync(new ActionRequest { Action = action, Params = parameters });
        }
    }
}
