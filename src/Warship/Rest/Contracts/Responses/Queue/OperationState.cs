using System;

namespace Warship.Rest.Contracts.Responses.Queue
{
    /// <summary>
    /// Server state of one queued build; Estimated is the time left while it is in progress.
    /// </summary>
    public class OperationState
    {
        public int ShipId { get; set; }
        public QueueOperationState State { get; set; }
        public TimeSpan? Estimated { get; set; }
    }
}
