/*
 * Drives a turret enemy that tracks and shoots the object tagged Player. Each Update, unless the
 * Game reports enemies paused, the health controller reports death or StopShooting was called, it
 * first carries itself along any moving platform. It then picks one aim: a rocket on course to hit
 * it, else the player when a line to them is clear, else a steady 360-degree search sweep. While
 * aiming it fires, by broadcasting FireAlt to its children at most once every delayFireTime
 * seconds, once the muzzle ray from mount0 hits the aim within 20 units and a capsule along the
 * path is clear. While sweeping it fires whenever that ray alone meets the player. Awake must run
 * first, since every other method uses the nodes, components and player it finds.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class EnemyAiGaurdMissile : MonoBehaviour
{
    // Simple maths, LookAt, (dot) products
    // This script should be attached to a game object that has a CharacterController
    // (Or rather, all the game object parts needed for a weapon damage script)
    // This script allows the character to attack other characters

    public float rotationSpeed = 0.5f;

    /// <summary>
    /// This is the minimum number of seconds between two FireAlt broadcasts, which AttackPlayer
    /// enforces through nextFire.
    /// </summary>
    public float delayFireTime = 2f;

    public bool onMoveingPlatform = false;
    internal Game game;
    internal float nextFire = 0f;
    /// <summary>
    /// This is the time the current turn or sweep began. Both turn lerps use (Time.time -
    /// nextSearch) * rotationSpeed as their factor.
    /// </summary>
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
    /// <summary>
    /// This is true after a frame that had an aim, so the first sweep frame afterwards moves
    /// nextSearch to continue from curAngle instead of jumping.
    /// </summary>
    internal bool wasCanSeeTarget = false;
    internal EnemyHealthController healthControl;
    /// <summary>
    /// StopShooting sets this and nothing in this class clears it, so from then on Update does
    /// nothing.
    /// </summary>
    internal bool shouldStopShooting = false;
    
    // Use this for initialization
    public void Awake()
    {
        Component aimControl = gameObject.GetComponent("EnemyAimController");
        mount0Node = transform.Find("rotation/turret/mount0");
        // As with the player below, an object named Game must exist when Awake runs, or this line
        // throws.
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
        // Requires an object tagged "Player" to exist when Awake runs.
        target = GameObject.FindWithTag("Player").transform;
    }

    public bool CanSeeTarget()
    {
        RaycastHit hitObject = default(RaycastHit);
        // The line runs between points 0.5 above both pivots. The result is true only when the
        // first collider hit is on the target's own transform, so anything in between, or a target
        // collider on a child of the target, gives false.
        if (Physics.Linecast(transform.position + new Vector3(0, 0.5f, 0), target.position + new Vector3(0, 0.5f, 0), out hitObject))
            return hitObject.transform == target;
        return false;
    }

    public bool CanFireTarget(Transform curTarget)
    {
        RaycastHit hitObject = default(RaycastHit);
        int layer9 = 1 << 9;
        int layer10 = 1 << 10;
        int layer11 = 1 << 11;
        int layerMask1;
        layerMask1 = layer9 | layer11 | layer10;
        layerMask1 = ~layerMask1;
        // The 20-unit range means a player further away is seen and tracked but never fired on.
        if (Physics.Raycast(mount0Node.position, mount0Node.up, out hitObject, 20f, layerMask1))
            if (hitObject.transform == curTarget)
            {
                // The clearance capsule ignores layer 8 as well as 9 to 11. Any other collider
                // within 0.5 of the line between points 0.6 above the muzzle and the target blocks
                // the shot.
                int layer = 1 << 8 | 1 << 9 | 1 << 11 | 1 << 10;
                layer = ~layer;
                if (!Physics.CheckCapsule(mount0Node.position + new Vector3(0f, 0.6f, 0f), curTarget.position + new Vector3(0, 0.6f, 0), 0.5f, layer))
                    return true;
            }
        return false;
    }

    public void AttackPlayer()
    {
        // nextFire starts at 0, so the first call fires at once. With delayFireTime 2, calls at
        // 5.0 and 6.5 seconds fire only at 5.0, and the next shot can come only after 7.0.
        if (nextFire < Time.time)
        {
            nextFire = Time.time + delayFireTime;
            // Children need a FireAlt method; Fire is never sent from this class.
            BroadcastMessage("FireAlt");
        }
    }

    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Only a downward hit (moveDirection.y below -0.9) on a surface facing nearly straight up
        // (normal.y above 0.9) records the platform; other hits are ignored.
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
            if (onMoveingPlatform)
            {
                if (activePlatform != null)
                {
                    // This is where last frame's local contact point now lies in world space. The
                    // difference is how far the platform moved, and the turret is shifted by it.
                    newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
                    moveDistance = newGlobalPlatformPoint - activeGlobalPlatformPoint;
                    transform.position = transform.position + moveDistance;
                    lastPlatformVelocity = moveDistance / Time.deltaTime;
                }
                else
                {
                    lastPlatformVelocity = Vector3.zero;
                }
                // The platform is cleared before the Move, so activePlatform stays set only if
                // OnControllerColliderHit records one again during that Move.
                activePlatform = null;
                controller.Move(Vector3.zero);
                if (activePlatform != null)
                {
                    activeGlobalPlatformPoint = transform.position;
                    activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
                }
            }
            Vector3 dir = default(Vector3);
            bulletTarget = CheckForProjectiles();
            if (bulletTarget != null)
            {
                // The turn clock restarts once more than a second has passed. So while tracking,
                // the lerp factor rises from 0 to about rotationSpeed (0.5 by default) and then
                // starts again.
                if (Time.time - nextSearch > 1)
                    nextSearch = Time.time;
                dir = bulletTarget.position - mount0Node.position;
                // Atan2(x, z) gives the heading measured from +z toward +x, and this converts it
                // to degrees: a direction of (1, 0, 0) gives 90, and (0, 0, -1) gives 180.
                targetAngle = Mathf.Atan2(dir.x, dir.z);
                targetAngle *= 57.29578f;
                curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch) * rotationSpeed);
                rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0);
                if (CanFireTarget(bulletTarget))
                {
                    AttackPlayer();
                    bulletTarget = null;
                }
                wasCanSeeTarget = true;
            }
            else if (CanSeeTarget())
            {
                if (Time.time - nextSearch > 1)
                    nextSearch = Time.time;
                dir = target.position - mount0Node.position;
                targetAngle = Mathf.Atan2(dir.x, dir.z);
                targetAngle *= 57.29578f;
                curAngle = Mathf.LerpAngle(curAngle, targetAngle, (Time.time - nextSearch) * rotationSpeed);
                rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0);
                if (CanFireTarget(target))
                    AttackPlayer();
                wasCanSeeTarget = true;
            }
            else
            {
                if (wasCanSeeTarget)
                {
                    wasCanSeeTarget = false;
                    // InverseLerp clamps its result. A negative heading left by LerpAngle, such as
                    // -90, gives 0, and the sweep then starts over from 0 degrees.
                    float x = Mathf.InverseLerp(0, 360, curAngle);
                    // Sets nextSearch back so the sweep continues from the current angle; at 180
                    // degrees with speed 0.5 it is time minus 1.
                    nextSearch = ((x / rotationSpeed) - Time.time) * -1;
                }
                // A full sweep takes 2 seconds at the default speed 0.5.
                curAngle = Mathf.Lerp(0, 360, (Time.time - nextSearch) * rotationSpeed);
                rotationNode.eulerAngles = new Vector3(-90f, curAngle, 0);
                // The exact comparison works because Lerp clamps its factor to 1 and then gives
                // exactly 360. Restarting there keeps the sweep smooth, since 0 and 360 are the
                // same heading.
                if (curAngle == 360)
                    nextSearch = Time.time;
                // While sweeping, the turret fires only when the muzzle ray happens to cross the
                // player.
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
        // Direct shot only, within 20 units; no reflection is tried even though the locals for it
        // are declared.
        if (Physics.Raycast(mount0Node.position, mount0Node.up, out hitObject, 20f))
            if (target == hitObject.transform)
                AttackPlayer();
    }

    /// <summary>
    /// This only hides the meshes and blocks LocalTurnOn. Update stops on healthControl.dead, not
    /// on isDead.
    /// </summary>
    public void Dead()
    {
        isDead = true;
        for (int i = 0; i < meshRenders.Length; i++)
            ((Renderer)meshRenders[i]).enabled = false;
    }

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
        // Only layer-8 colliders are gathered, and the ray below is also masked to layer 8. So a
        // rocket counts only when this turret's own collider is on layer 8 too.
        hitColliders = Physics.OverlapSphere(transform.position, 15f, layer8);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].gameObject.tag == "Projectile")
            {
                layer8 = 1 << 8;
                bullet = (Rocket)hitColliders[i].gameObject.GetComponent(typeof(Rocket));
                // The ray starts 0.2 seconds ahead along the rocket's velocity so it skips the
                // rocket itself; a missing Rocket component throws here.
                if (Physics.Raycast(bullet.transform.position + bullet.velocity * 0.2f, bullet.velocity, out hitObject, float.PositiveInfinity, layer8) && hitObject.transform == transform)
                {
                    int layer = 1 << 8 | 1 << 9 | 1 << 11 | 1 << 10;
                    layer = ~layer;
                    // Any projectile it returns takes priority over the player in Update.
                    if (!Physics.CheckCapsule(mount0Node.position, bullet.transform.position, 0.5f, layer))
                        return bullet.transform;
                }
            }
        }
        return bulletTarget;
    }

    public void StopShooting() => shouldStopShooting = true;

    public void Main()
    {
    }
}
