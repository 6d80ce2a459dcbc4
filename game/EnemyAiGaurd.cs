using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class EnemyAiGaurd : MonoBehaviour
{
    // Simple maths, LookAt, (dot) products
    // This script should be attached to a game object that has a CharacterController
    // (Or rather, all the game object parts needed for a weapon damage script)
    // This script allows the character to attack other characters

    public float rotationSpeed = 0.1f;

    public float delayFireTime = 2f;

    public bool onMoveingPlatform = false;
    internal Game game;
    internal float nextFire = 0f;
    internal float nextSearch = 0f;
    internal Transform target;
    internal Transform mount0Node;
    internal Transform rotationNode;
    internal Component[] meshRenders;
    internal float curAngle;
    internal float targetAngle;
    internal Transform bulletTarget;
    internal bool isDead = false;
    internal Transform activePlatform;
    internal Vector3 activeLocalPlatformPoint;
    internal Vector3 activeGlobalPlatformPoint;
    internal Vector3 lastPlatformVelocity;
    internal Vector3 newGlobalPlatformPoint;
    internal Vector3 moveDistance;
    internal CharacterController controller;
    internal bool wasCanSeeTarget = false;
    internal EnemyHealthController healthControl;
    internal bool shouldStopShooting = false;
    
    // Use this for initialization
    public void Start()
    {
        // aimControl is fetched but never read in this method.
        Component aimControl = gameObject.GetComponent("EnemyAimController");
        mount0Node = transform.Find("rotation/turret/mount0");
        // Requires a scene object named "Game" with a Game component; Update calls
        // game.isEnemyPaused() every frame.
        game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
        healthControl = (EnemyHealthController)gameObject.GetComponent("EnemyHealthController");
        controller = (CharacterController)gameObject.GetComponent(typeof(CharacterController));
        rotationNode = transform.Find("rotation");
        if (!rotationNode)
            if (Debug.isDebugBuild)
                Debug.LogError("No rotationNode in GameObject", this);
        if (!mount0Node)
            if (Debug.isDebugBuild)
                Debug.LogError("No mount0Node in GameObject", this);
        // Turrets start hidden; LocalTurnOn makes them visible, and only while not dead.
        meshRenders = GetComponentsInChildren(typeof(MeshRenderer));
        if (RuntimeServices.op_Equality(meshRenders, null))
        {
            if (Debug.isDebugBuild)
                Debug.LogError("meshRenders == null", this);
        }
        else
        {
            for (int i = 0; i < meshRenders.Length; i++)
                ((Renderer)meshRenders[i]).enabled = false;
        }
        // Requires an object tagged "Player" in the scene at start, otherwise this line throws.
        target = GameObject.FindWithTag("Player").transform;
    }

    public bool CanSeeTarget()
    {
        RaycastHit hitObject;
        // Both ends are raised 0.5 units so the line runs at body height instead of along the
        // ground. It counts as seen only when the first collider hit is the target itself.
        if (Physics.Linecast(transform.position + new Vector3(0, 0.5f, 0), target.position + new Vector3(0, 0.5f, 0), out hitObject))
            if (hitObject.transform == target)
                return true;
        return false;
    }

    public bool CanFireTarget(Transform curTarget)
    {
        RaycastHit hitObject = default(RaycastHit);

        // Can Fire
        int layer9 = 1 << 9;
        int layer10 = 1 << 10;
        int layer11 = 1 << 11;
        int layerMask1;
        layerMask1 = layer9 | layer11 | layer10;
        layerMask1 = ~layerMask1;

        // The shot runs along mount0's local up axis, because the rotation node is tilted -90 on x
        // and up then points forward. Colliders on layers 9 to 11 (layerMask1) do not block it.
        if (Physics.Raycast(mount0Node.position, mount0Node.up, out hitObject, float.PositiveInfinity, layerMask1))
            if (hitObject.transform == curTarget)
            {
                // The mask drops layers 8 to 11, so projectiles and those other layers never count
                // as blocking the capsule.
                int layer = 1 << 8 | 1 << 9 | 1 << 11 | 1 << 10;
                layer = ~layer;

                // The capsule is 0.5 wide and raised 0.6 units; a ray can reach the target while a
                // fat shot would still clip a corner, and this check catches that case.
                if (!Physics.CheckCapsule(mount0Node.position + new Vector3(0f, 0.6f, 0f), curTarget.position + new Vector3(0, 0.6f, 0), 0.5f, layer))
                    return true;
            }
        return false;
    }

    public void AttackPlayer()
    {
        // Rate limit: with delayFireTime 2, a shot at t=10 blocks any further shot until t=12,
        // whichever path asked for it.
        if (nextFire < Time.time)
        {
            nextFire = Time.time + delayFireTime;
            // Every child with a Fire method receives the message; this script does not spawn the
            // shot itself.
            BroadcastMessage("Fire");
        }
    }

    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Only a downward push onto a near-flat surface (normal.y above 0.9) marks a platform, so
        // touching a wall or ceiling never does.
        if (hit.moveDirection.y > 0.01)
            return;
        if (hit.moveDirection.y < 0.9f * -1)
            if (hit.normal.y > 0.9f)
                activePlatform = hit.collider.transform;
    }
    // Update is called once per frame

    public void Update()
    {
        if (!game.isEnemyPaused() && !healthControl.dead && !shouldStopShooting)
        {
            // Platform riding: move by how far the stored local contact point moved in world space
            // since last frame, then probe with a zero Move so OnControllerColliderHit can record
            // this frame's platform.
            if (onMoveingPlatform)
            {
                if (activePlatform != null)
                {
                    newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
                    moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
                    transform.position = transform.position + moveDistance;
                    // Divides by deltaTime; a zero-length frame would give an infinite velocity.
                    lastPlatformVelocity = (moveDistance / Time.deltaTime);
                }
                else
                {
                    lastPlatformVelocity = Vector3.zero;
                }
                // Clearing before the Move lets a turret that has left the platform keep
                // activePlatform null.
                activePlatform = null;
                controller.Move(Vector3.zero);
                if (activePlatform != null)
                {
                    activeGlobalPlatformPoint = transform.position;
                    activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
                }
            }
            Vector3 dir = default(Vector3);
            // Incoming projectiles take priority over the player, so the turret turns to face a
            // rocket headed at it.
            bulletTarget = CheckForProjectiles();

            // LerpAngle's t grows with time since nextSearch, so the turn speeds up: with
            // rotationSpeed 0.1 it reaches the target angle 10 seconds after nextSearch. Once more
            // than 1 second has passed, nextSearch is reset and t goes back to 0.
            if (bulletTarget != null)
            {
                // if there is more than a second of time that's passed since the last search try the time of the last search is now
                if (Time.time - nextSearch > 1)
                    nextSearch = Time.time;
                // Uses player location and the location of this game object to find the direction the game object should go
                dir = bulletTarget.position - mount0Node.position;
                // Calculate angle, Note that this returns values in radians,    but if you want degrees, simply then multiply by (180f/3.141f)
                targetAngle = Mathf.Atan2(dir.x, dir.z);
                // The equation that changes radians to degrees
                targetAngle *= 57.29578f;
                // this will change the target angle of the degree the enenmy should go over a loop of time, once the time is up and not target is found it will start over
                curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch) * rotationSpeed);
                // this changes the x, y and z angle of the game object being told in the "EnemyAimController" script in this case the turret mount0 childobject. Becuase of it being a child object this will affect the game object this script is attached to
                rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0);
                // searches out the game object in questions layer and test the navagation path of the game object to see if it's in a state that it can attack the player, and see what kind of collisions it would find if it shot at later point, it uses a game object and its layer that it should do the calculation from and the game object that it wants to hit to determine the angle of attack and change that game object's x, y, and z angle according to the needs of the attack it's looking to partake 
                if (CanFireTarget(bulletTarget))
                {
                    AttackPlayer();
                    // Cleared only once a shot is fired; the next frame checks for projectiles
                    // again either way.
                    bulletTarget = null;
                }
                // this changes the state that the updater checks Enemy maybe able to see the player
                wasCanSeeTarget = true;
            }
            // if the values are now referring to a state it can see but it hasn't been able to see 
            else if (CanSeeTarget())
            {
                // if there is more than a second of time that's passed since the last search try the time of the last search is now
                if (Time.time - nextSearch > 1)
                    nextSearch = Time.time;
                // Uses player location and the location of this game object to find the direction the game object should go
                dir = target.position - mount0Node.position;
                // Calculate angle, Note that this returns values in radians,    but if you want degrees, simply then multiply by (180f/3.141f)
                targetAngle = Mathf.Atan2(dir.x, dir.z);
                // The equation that changes radians to degrees
                targetAngle *= 57.29578f;
                // this will change the target angle of the degree the enenmy should go over a loop of time, once the time is up and not target is found it will start over
                curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch) * rotationSpeed);
                // this changes the x, y and z angle of the game object being told in the "EnemyAimController" script in this case the turret mount0 childobject. Becuase of it being a child object this will affect the game object this script is attached to
                rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0);
                // searches out the game object in questions layer and test the navagation path of the game object to see if it's in a state that it can attack the player, and see what kind of collisions it would find if it shot at later point, it uses a game object and its layer that it should do the calculation from and the game object that it wants to hit to determine the angle of attack and change that game object's x, y, and z angle according to the needs of the attack it's looking to partake 
                if (CanFireTarget(target))
                    AttackPlayer();
                // this changes the state that the updater checks Enemy maybe able to see the player
                    wasCanSeeTarget = true;
            }
            else
            {
                // reactivates the ability for the enemy to see the player again and sets the current target to start rotating from that point will the current curAngle
                if (wasCanSeeTarget)
                {
                    // The sweep restarts from the current aim instead of snapping to 0. nextSearch
                    // is set back in time so that Lerp(0,360,...) gives curAngle this frame: at 90
                    // degrees x is 0.25, and with speed 0.1 nextSearch is time minus 2.5.
                    wasCanSeeTarget = false;
                    // InverseLerp clamps, so a negative curAngle from LerpAngle maps to 0 and the
                    // sweep restarts at 0 degrees.
                    float x = Mathf.InverseLerp(0, 360, curAngle);
                    nextSearch = ((x / rotationSpeed) - Time.time) * -1;
                }
                // this will change the target angle of the degree the enenmy should go over a loop of time, once the time is up and not target is found it will start over
                curAngle = Mathf.Lerp(0, 360, (Time.time - nextSearch) * rotationSpeed);
                // this changes the x, y and z angle of the game object being told in the "EnemyAimController" script in this case the turret mount0 childobject. Becuase of it being a child object this will affect the game object this script is attached to
                rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0);
                // if the angle reaches this it's should start its search over again
                if (curAngle == 360)
                    nextSearch = Time.time;
                // Bank shots are only tried while neither a projectile nor the player is in sight.
                TestReflection();
            }
        }
    }

    public void TestReflection()
    {
        RaycastHit hitObject = default(RaycastHit);
        Vector3 hitLocation = default(Vector3);
        float back = default(float);
        Vector3 reflectAngle = default(Vector3);
        Vector3 reflectAngle2 = default(Vector3);
        // Test Reflection shot 1
        // Calculates a raycast to see if shoot hits on level bound, friendlies and targets if it does it will calculate a reflection vector to follow up with a raycast for the new direction

        if (Physics.Raycast(mount0Node.position, mount0Node.up, out hitObject, float.PositiveInfinity))
        {
            if (hitObject.transform.gameObject.tag == "Enemy" || hitObject.transform.gameObject.name == "DoorTrigger")
                // Prevent Friendly reflex and hitting enemy doors triggers
                return;

            if (target == hitObject.transform)
                AttackPlayer();
            else
            {
                hitLocation = hitObject.point;
                // back is -(d·n), so d + 2·back·n mirrors d about the surface plane: hitting a
                // floor with d=(1,-1,0) and n=(0,1,0) gives (1,1,0).
                back = Vector3.Dot(-mount0Node.up, hitObject.normal);
                // proper line of incedance, from plane and angle
                back *= 2;
                // cause proper direction
                reflectAngle = hitObject.normal * back;
                // scale from normal object
                reflectAngle = mount0Node.up + reflectAngle;
                // The ray starts right on the surface point, so the surface it just left may be
                // hit again.
                if (Physics.Raycast(hitLocation, reflectAngle, out hitObject, float.PositiveInfinity))
                {
                    if (hitObject.transform.gameObject.tag == "Enemy" || hitObject.transform.gameObject.name == "DoorTrigger")
                        // Prevent Friendly reflex and hitting enemy doors triggers
                        return;

                    if (target == hitObject.transform)
                        AttackPlayer();
                    else
                    {
                        hitLocation = hitObject.point;
                        // The second bounce uses the first reflected direction, not the barrel
                        // direction.
                        back = Vector3.Dot(-reflectAngle, hitObject.normal);
                        back *= 2;
                        reflectAngle2 = hitObject.normal * back;
                        reflectAngle2 = reflectAngle + reflectAngle2;
                        // Test Reflection shot 2
                        if (Physics.Raycast(hitLocation, reflectAngle2, out hitObject, float.PositiveInfinity))
                        {
                            if (hitObject.transform.gameObject.tag == "Enemy" || hitObject.transform.gameObject.name == "DoorTrigger")
                                // Prevent Friendly reflex and hitting enemy doors triggers
                                return;

                            if (target == hitObject.transform)
                                AttackPlayer();
                        }
                    }
                }
            }
        }
    }

    public void Dead()
    {
        // The isDead flag keeps LocalTurnOn from showing the turret again after death.
        isDead = true;
        for (int i = 0; i < meshRenders.Length; i++)
            ((Renderer)meshRenders[i]).enabled = false;
    }

    /// <summary>
    /// Returns false and leaves the renderers hidden if the turret is dead.
    /// </summary>
    public bool LocalTurnOn()
    {
        if (!isDead)
        {
            for (int i = 0; i < meshRenders.Length; i++)
                ((Renderer)meshRenders[i]).enabled = true;
            return true;
        }
        return false;
    }

    public void LocalTurnOff()
    {
        for (int i = 0; i < meshRenders.Length; i++)
            ((Renderer)meshRenders[i]).enabled = false;
    }

    public Transform CheckForProjectiles()
    {
        RaycastHit hitObject = default(RaycastHit);
        Transform bulletTarget = null;
        Collider[] hitColliders = null;
        int layer8 = 1 << 8;
        Rocket bullet = null;
        // Only layer 8 within 15 units is scanned; the collider must also carry the "Projectile"
        // tag.
        hitColliders = Physics.OverlapSphere(transform.position, 15f, layer8);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].gameObject.tag == "Projectile")
            {
                layer8 = 1 << 8;
                // Assumes every projectile has a Rocket component; one without it gives a null
                // here and the next line throws.
                bullet = (Rocket)hitColliders[i].gameObject.GetComponent(typeof(Rocket));
                // The ray starts 0.2 seconds of travel ahead of the rocket so that it does not hit
                // the rocket's own collider.
                if (Physics.Raycast(bullet.transform.position + bullet.velocity * 0.2f, bullet.velocity, out hitObject, float.PositiveInfinity, layer8) && hitObject.transform == transform)
                {
                    int layer = 1 << 8 | 1 << 9 | 1 << 11 | 1 << 10;
                    layer = ~layer;
                    if (!Physics.CheckCapsule(mount0Node.position, bullet.transform.position, 0.5f, layer))
                        return bullet.transform;
                }
            }
        }
        return bulletTarget;
    }

    /// <summary>
    /// Disables all Update logic for good; nothing in the class sets it back to false.
    /// </summary>
    public void StopShooting() => shouldStopShooting = true;

    public void Main()
    {
    }
}
