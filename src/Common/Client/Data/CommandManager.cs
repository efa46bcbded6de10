using System;
using System.Collections.Generic;
using Common.Client.Controllers;
using Common.Client.IO;
using Common.Models.Results;

namespace Common.Client.Data
{
    /// <summary>
    /// Runs commands on the server and applies their results to the local player.
    /// </summary>
    public class CommandManager
    {
        private readonly ApiController _api;
        private readonly Action<TransactionResult> _apply;

        public CommandManager(ApiController api, ActionManager actions, Action<TransactionResult> apply)
        {
            _api = api;
            _apply = apply;
        }

        /// <summary>
        /// A failed request gives onResult a failed result with the error message.
        /// </summary>
        public void Send(string command, Dictionary<string, object> parameters = null, Action<TransactionResult> onResult = null)
        {
            var request = new CommandRequest { Command = command, Params = parameters };
            _api.PostCommand(request, result => Apply(result, onResult),
                error => onResult?.Invoke(new TransactionResult(false, error)));
        }

        private void Apply(TransactionResult result, Action<TransactionResult> onResult)
        {
            if (result.Result != null)
                _apply(result);
            onResult?.Invoke(result);
        }
    }
}
