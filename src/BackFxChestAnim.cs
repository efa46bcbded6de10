/*
 * Animation events reach the most recently enabled instance through a static field; its flash
 * object is turned off and on to restart it.
 */
using UnityEngine;

public class BackFxChestAnim : MonoBehaviour
{
    private static BackFxChestAnim _current;

    [SerializeField]
    private GameObject _flash;

    private void OnEnable()
    {
        _current = this;
    }

    private void OnDisable()
    {
        // Cleared only while still current, so disabling an older instance keeps a newer one
        // reachable.
        if (_current == this)
            _current = null;
    }

    public static void FlashStartAnimEventCall()
    {
        if (_current != null)
            _current.StartFlash();
    }

    private void StartFlash()
    {
        _flash.SetActive(false);
        _flash.SetActive(true);
    }
}
