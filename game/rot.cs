using UnityEngine;

 [System.Serializable]
public class  rot  : MonoBehaviour 
{


// -------------------- Code from the class --------------------

public void  Update  (   ) 
{
// 100 degrees per second about world-space up (Rotate defaults to Space.Self); deltaTime keeps it
// frame-rate independent.
transform.Rotate (Vector3.up*Time.deltaTime*100);
}



// -------------------- Code from the class --------------------

public void  Main  (   ) 
{
}
}
