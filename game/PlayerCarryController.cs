/*
 * Defines only an empty Main method and holds no state.
 */
using UnityEngine;

public class PlayerCarryController : MonoBehaviour
{
		public void  Main (){
		}
}
