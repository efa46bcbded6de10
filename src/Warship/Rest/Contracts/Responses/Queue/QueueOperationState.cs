/*
 * Stage of a queued shipyard build: waiting, being built, or finished.
 */
namespace Warship.Rest.Contracts.Responses.Queue
{
    public enum QueueOperationState
    {
        InQueue,
        InProgress,
        Ready
    }
}
