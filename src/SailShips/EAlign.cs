/*
 * Left or right alignment; Left is 0 and therefore the default value.
 */
namespace SailShips
{
    public enum EAlign
    {
        Left,
        Right
    }
}
