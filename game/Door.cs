/*
 * A component with no behaviour; its Main method has an empty body.
 */
using UnityEngine;

public class Door : MonoBehaviour {
	public void Main () {}
}
