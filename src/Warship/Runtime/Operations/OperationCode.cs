/*
 * Byte codes for the ship-choice, enter and ready operations.
 */
namespace Warship.Runtime.Operations
{
    public enum OperationCode : byte
    {
        Choosed = 2,
        Enter = 3,
        Ready = 4
    }
}
