// Stands in for UnityEngine.Behaviour: `enabled` and the Awake/OnEnable/OnDisable/OnDestroy life cycle.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;
        private bool _awoken;
        private bool _live;
        private bool _destroying;

        internal bool Started { get; set; }

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                RefreshState();
            }
        }

        public bool isActiveAndEnabled => _live;

        internal void RefreshState()
        {
            if (!_awoken && gameObject.activeInHierarchy && !_destroying)
            {
                _awoken = true;
                Messages.Call(this, "Awake");
            }
            bool active = gameObject.activeInHierarchy && !_destroying;
            bool shouldLive = active && _enabled;
            if (shouldLive && !_live)
            {
                _live = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!shouldLive && _live)
            {
                _live = false;
                Messages.Call(this, "OnDisable");
            }
            if (!active)
            {
                CoroutineScheduler.StopAll(this);
            }
        }

        internal override void DestroyNow()
        {
            _destroying = true;
            RefreshState();
            if (_awoken)
            {
                Messages.Call(this, "OnDestroy");
            }
            EngineHost.Behaviours.Remove(this);
            base.DestroyNow();
        }
    }
}
