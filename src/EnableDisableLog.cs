/*
 * Logs this object's name as an error each time the component is enabled or disabled.
 */
using UnityEngine;

public class EnableDisableLog : MonoBehaviour
{
    void OnEnable()
    {
        Debug.LogError("Enabled " + transform.name );
    }

    void OnDisable()
    {
        Debug.LogError("Disabled " + transform.name);
    }
}
