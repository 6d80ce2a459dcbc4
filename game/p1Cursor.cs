/*
 * A component whose only method, Main, does nothing.
 */
using UnityEngine;

public class p1Cursor : MonoBehaviour {
	public void Main () {}
}
