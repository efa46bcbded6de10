/*
 * Turns this object in every late update so its forward and up directions match the camera's,
 * using the main camera when none is assigned.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    public Camera m_Camera;

	void Awake()
	{
		if(!m_Camera) { m_Camera = Camera.main; }
	}

	void LateUpdate()
	{
		transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,
            m_Camera.transform.rotation * Vector3.up);
	}
}
