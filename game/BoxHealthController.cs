/*
 * Teleports a damaged crate to SpawnLoc and later restores it to its starting pose. ApplyDamage
 * moves SpawnPlat under the crate, waits delayRespawnEffect seconds and starts respawn, which
 * plays the explosion at the respawn point, waits delayRespawnBox seconds and then restores the
 * crate.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BoxHealthController : MonoBehaviour
{
	public float duration1 = 0.7f;
	public float spawnWaitTime = 2.0f;
	public GameObject Respwan;
	
	public float delayRespawnEffect=2;
	public float delayRespawnBox=2;
	public GameObject SpawnPlat;
	public GameObject SpawnLoc;
    private GameObject targetCam;
    private Vector3 respawnPoint;
    private Quaternion respawnRotation;
	private ResetDoors resetDoorsScript;
	private Game game;
	private FrobotMoveController moveController;
	private JiveExplosion RespawnScript;//respawn explosion script

    public void Start()
    {
		game = (Game) GameObject.Find("Game").GetComponent(typeof(Game));
        if(!game && Debug.isDebugBuild)
            Debug.LogError("Game was not found", this);
		RespawnScript=(JiveExplosion) Respwan.GetComponent(typeof(JiveExplosion));
		if(RespawnScript==null && Debug.isDebugBuild)
			Debug.LogError("RespawnScript == null", this);
        // Captured only once, so every respawn returns the crate to where it stood at scene start,
        // not to where it was hit.
        respawnPoint = transform.position;
        respawnRotation = transform.rotation;
    }
	public IEnumerator ApplyDamage(int damage)
	{
		float crateCoord= transform.position.x;
		Vector3 platPos = SpawnPlat.transform.position;
		// Only x, then z, are copied, so the platform keeps its own height: a crate at (5,1,3) and
		// a platform at (0,-2,0) give (5,-2,3).
		platPos.x=crateCoord;
		SpawnPlat.transform.position = platPos;
		
		crateCoord= transform.position.z;
		platPos = SpawnPlat.transform.position;

		platPos.z=crateCoord;
		SpawnPlat.transform.position = platPos;

		transform.position = SpawnLoc.transform.position;
		yield return new WaitForSeconds(delayRespawnEffect);
		
		// With the default delays, the crate is restored 2 + 2 = 4 seconds after the damage.
		StartCoroutine(respawn());
	}

    public IEnumerator respawn()
    {
		RespawnScript.StartExplosion(respawnPoint);//add explotion at the respawn point
		yield return new WaitForSeconds(delayRespawnBox);
        
        rigidbody.velocity = Vector3.zero;
        rigidbody.rotation = Quaternion.identity;
        transform.position = respawnPoint;
        
        transform.rotation = respawnRotation;
    }
}
