/*
 * In debug builds each Escape press switches off one more part of this object: first the mesh
 * collider, then the mesh renderer, then the whole game object. Each step is logged as an error.
 * Update relies on the components cached in Start.
 */
using UnityEngine;

public class DebugScript : MonoBehaviour
{

    MeshCollider mk;
    MeshRenderer mr;
    void Start()
    {
        mk = GetComponent<MeshCollider>();
        mr = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        if (!Debug.isDebugBuild) return;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mk.enabled)
            {
                mk.enabled = false;
                Debug.LogError("KILL COLLIDER");
            }
            else
            if (mr.enabled)
            {
                mr.enabled = false;
                Debug.LogError("KILL Renderer");
            }
            else
            {
                gameObject.SetActive(false);
                Debug.LogError("KILLL GAME OBJECT");
            }

        }
    }
}
