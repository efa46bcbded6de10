using System;
using System.Collections.Generic;
using Common.Client.Controllers;
using Common.Models.Data;
using Common.Models.Top;

namespace Common.Client.Data
{
    /// <summary>
    /// The player's leaderboards, loaded by kind and kept until loaded again.
    /// </summary>
    public class Tops : ITops
    {
        private readonly ApiController _api;
        private readonly Dictionary<string, TopState> _tops = new Dictionary<string, TopState>();

        public Tops(ApiController api)
        {
            _api = api;
        }

        public TopState Get(string kind)
        {
            TopState top;
            return _tops.TryGetValue(kind, out top) ? top : null;
        }

        public void Load(string kind, Action<TopState> onLoad, Action<string> onError = null)
        {
            _api.GetTop(kind, top =>
            {
                _tops[kind] = top;
                onLoad?.Invoke(top);
            }, onError);
        }
    }
}
