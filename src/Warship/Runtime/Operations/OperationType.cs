/*
 * Operation kinds numbered from 0, unlike OperationCode, and adding Move.
 */
namespace Warship.Runtime.Operations
{
    public enum OperationType : byte
    {
        Choosed = 0,
        Entered = 1,
        Move = 2,
        Ready = 3
    }
}
