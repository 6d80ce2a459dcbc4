/*
 * Defines only an empty Main method and holds no state.
 */
using UnityEngine;

public class PlayerAimController : MonoBehaviour
{
	public void  Main (){
	}
}
