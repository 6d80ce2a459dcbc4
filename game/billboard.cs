using UnityEngine;

public partial class billboard : MonoBehaviour {

	void Start ()
    {
		// Cached once; a later main camera change is not picked up.
		m_Camera = Camera.main;
	}

	void Update ()     
    {
		// LookAt points forward away from the camera, so the front face is seen; passing camera up keeps roll matched.
		this.transform.LookAt( 2 * transform.position - m_Camera.transform.position, m_Camera.transform.up);
	}
}
