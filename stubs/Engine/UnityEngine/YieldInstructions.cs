// Stands in for UnityEngine's yield instructions: YieldInstruction, WaitForSeconds, WaitForEndOfFrame.

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }

        internal float Seconds { get; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
