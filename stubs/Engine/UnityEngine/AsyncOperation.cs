// Stands in for UnityEngine.AsyncOperation: isDone and the `completed` event (raised on the main loop).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Offers only isDone and completed; Unity's also has progress, priority and
    /// allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private volatile bool _done;
        private bool _completedRaised;
        private Action<AsyncOperation> _completed;

        public bool isDone => _done;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (_completedRaised)
                {
                    value(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove { _completed -= value; }
        }

        internal void MarkDone()
        {
            _done = true;
        }

        internal void RaiseCompleted()
        {
            _completedRaised = true;
            var handlers = _completed;
            _completed = null;
            handlers?.Invoke(this);
        }
    }
}
