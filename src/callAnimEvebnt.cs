/*
 * Forwards an animation event to BackFxChestAnim's static flash-start call. Animation events can
 * target private methods.
 */
using UnityEngine;

public class callAnimEvebnt : MonoBehaviour
{
    private void CallAnimEvent()
    {
        BackFxChestAnim.FlashStartAnimEventCall();

    }
}
