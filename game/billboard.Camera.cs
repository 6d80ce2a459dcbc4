using UnityEngine;

public partial class billboard
{
	// The camera the billboard faces, found in Start.
	private Camera m_Camera;
}
