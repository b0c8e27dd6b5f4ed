/*
 * Drives a physics weapon through unused, held, thrown, embedded and broken states, with the layer
 * of the whole hierarchy marking the state. OnEnable caches components, sets the unused layer and
 * gives each collider's object a WeaponChild linked back here. PickUp, Drop, Throw and Reparent
 * move it between owners, and FixedUpdate makes a thrown weapon unused again once it slows. While
 * enemies are angry and the weapon is held or thrown, OnCollisionEnter damages enemy body parts,
 * may stick the weapon into a killed enemy and may break it, optionally handing the attacker a
 * replacement. A per-enemy hit list, pruned by a coroutine, throttles repeat hits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Weapon : MonoBehaviour
{
    private const string Layer_Default = "Default";
    private const string Layer_UnusedWeapon = "UnusedWeapon";
    private const string Layer_PlayerWeapon = "PlayerWeapon";
    private const string Layer_HeldWeapon = "HeldWeapon";
    private const string Layer_EnemyWeapon = "EnemyWeapon";
    
    private const float TimeBetweenEnemyHits = 0.1f; // Allows for multihits, but they don't have to be at exactly the same position

    public Transform handHold;
    public float minDamage = 0.1f;
    public float maxDamage = 0.4f;
    public float minThrowDamage = 0.5f;
    public float maxThrowDamage = 0.5f;
    public float damageMultiplierForEnemies = 1.0f;
    public float weaponRangeForEnemies = 2.0f;

    public float severChance = 0.1f;
    /// <summary>
    /// Stick-in rolls pass when Random.value is at most the chance, so 0.25 sticks the weapon in on
    /// roughly a quarter of killing blows of that kind.
    /// </summary>
    public float stickInChanceOnThrust = 0.0f;
    public float stickInChanceOnSwing = 0.0f;
    public float stickInChanceOnThrow = 0.0f;

    /// <summary>
    /// Break rolls use the same test; breakReplaceChance is a second roll deciding whether the
    /// attacker gets a replaceWithOnBreak copy.
    /// </summary>
    public float breakChanceOnThrust = 0.0f;
    public float breakChanceOnSwing = 0.0f;
    public float breakChanceOnThrow = 0.0f;
    public float breakReplaceChance = 0.0f;
    public AudioClip[] breakSounds;
    public GameObject createOnBreak;
    public Weapon replaceWithOnBreak;
    /// <summary>
    /// Transforms detached and given rigidbodies when the weapon breaks; the "Find Child
    /// Breakables" menu fills this from every child collider.
    /// </summary>
    public Transform[] breakChildren;

    public float minThrowVelocity = 2.0f;
    /// <summary>
    /// Cached square of minThrowVelocity, recomputed in OnEnable, so FixedUpdate can compare
    /// against sqrMagnitude; the default 2.0 gives 4.0.
    /// </summary>
    private float minThrowVelocitySqr = 4.0f;

    public JALVIRIOSoundManager.SurfaceType surfaceType;

    public bool held = false; // Player is holding this in his hands
    public bool thrown = false; // Player has thrown this weapon

    public GameObject[] rendererObjects;

    /// <summary>
    /// Enemies hit recently and when, read by HitEnemy and pruned by CheckEnemyHitTimings.
    /// </summary>
    private List<EnemyHit> enemyHits = new List<EnemyHit>(8);
    private float throwTime;
    private WeaponAttack weaponAttack;
    private ImpactEffects impactEffects;
    private Rigidbody thisRigidbody;

    private Collider[] childColliders;


    private void OnEnable()
    {
        impactEffects = GetComponent<ImpactEffects>();
        thisRigidbody = GetComponent<Rigidbody>();
        // Continuous dynamic detection keeps fast swings and throws from tunnelling through thin
        // body-part colliders.
        thisRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

        // Without an explicit grip point, the root itself is the grip, and SetHandHoldPosition
        // then aligns the root directly.
        if (handHold == null) handHold = transform;
        minThrowVelocitySqr = minThrowVelocity * minThrowVelocity;
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_UnusedWeapon));

        // Add a WeaponChild script to all children so we can check for collisions against those too.
        childColliders = GetComponentsInChildren<Collider>();
        int numChildColliders = childColliders.Length;
        for (int c = 0; c < numChildColliders; c++)
        {
            WeaponChild wc = childColliders[c].gameObject.AddComponent<WeaponChild>();
            wc.Setup(this);
        }

        StartCoroutine(CheckEnemyHitTimings());
    }

    private void FixedUpdate()
    {
        float time = Time.time;

        if (thrown)
        {
            // We can pickup weapons again after we have thrown them, if we've slowed down enough.
            if (time - throwTime > 0.5f)
            {
                // Example: minThrowVelocity 2 gives 4; a speed of 1.5 squares to 2.25, which is
                // below 4, so the weapon becomes unused.
                if (thisRigidbody.velocity.sqrMagnitude < minThrowVelocitySqr)
                {
                    SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_UnusedWeapon));
                    thrown = false;
                }
            }
        }
    }

    IEnumerator CheckEnemyHitTimings()
    {
        // The offset is drawn once per coroutine start, so each weapon keeps its own 1–2 s period.
        float randomF = Random.Range(0, 1.0f);
        while (enabled)
        {
            yield return new WaitForSeconds(1.0f + randomF); // Random delay so all weapons don't run this at the same time

            int numEnemyHits = enemyHits.Count;
            int c = 0;

            // Run through the hit list and remove any that are too old
            while (c < numEnemyHits)
            {
                // Entries older than 0.1 s are dropped; the decrement cancels the following
                // increment, so the element shifted into this slot is tested next.
                if (Time.time - enemyHits[c].hitTime > TimeBetweenEnemyHits)
                {
                    enemyHits.RemoveAt(c);
                    c--;
                    numEnemyHits = enemyHits.Count;
                }

                c++;
            }
        }
    }

    /// <summary>
    /// The rigidbody is kept but gravity is turned off, and impact effects are off while in hand.
    /// </summary>
    public void PickUp(Transform newParent, WeaponAttack weaponAttack)
    {
        this.weaponAttack = weaponAttack;
        if (impactEffects) impactEffects.enabled = false;

        held = true;
        transform.parent = newParent;
        thisRigidbody.useGravity = false;
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_HeldWeapon));
    }

    public void Drop()
    {
        weaponAttack = null;
        if (impactEffects) impactEffects.enabled = true;

        held = false;
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_UnusedWeapon));
        thisRigidbody.useGravity = true;
        transform.parent = null;
    }

    /// <summary>
    /// Removing the rigidbody and moving to the default layer turns the weapon into plain geometry
    /// riding on the new parent, as when it sticks into a body.
    /// </summary>
    public void Reparent(Transform newParent)
    {
        weaponAttack = null;
        held = false;
        if (impactEffects) impactEffects.enabled = false;

        Destroy(thisRigidbody);
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_Default));
        transform.parent = newParent;
    }

    /// <summary>
    /// The player-weapon layer lets the flying weapon collide as an attack until FixedUpdate resets
    /// it.
    /// </summary>
    public void Throw(Vector3 force)
    {
        held = false;
        thrown = true;
        weaponAttack = null;
        if (impactEffects) impactEffects.enabled = true; // Need to work while flying through the air

        throwTime = Time.time; // Used to stop us picking up the item again straight away

        transform.parent = null;
        thisRigidbody.useGravity = true;
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_PlayerWeapon));
        thisRigidbody.AddForce(force);
    }

    /// <summary>
    /// Removes weapon behaviour but keeps the object: every WeaponChild and then this component are
    /// destroyed, leaving the mesh on the default layer.
    /// </summary>
    public void Destroy()
    {
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_Default));
        WeaponChild[] weaponChildren = GetComponentsInChildren<WeaponChild>();
        int numWeapons = weaponChildren.Length;
        for (int c = 0; c < numWeapons; c++)
        {
            Destroy(weaponChildren[c]);
        }

        Destroy(this);
    }

    // Used in the inspector to rotate and position the weapon to fit in the hand correctly.
    public void SetHandHoldPosition(Vector3 position, Vector3 forward, Vector3 up)
    {
        Quaternion originalRotation = handHold.localRotation;

        handHold.rotation = Quaternion.LookRotation(forward, up);
        // World grip rotation times the inverse of its local rotation gives the root rotation that
        // produces that grip rotation.
        transform.rotation = handHold.rotation * Quaternion.Inverse(originalRotation);
        handHold.localRotation = originalRotation;

        Vector3 handHoldOffset = (handHold.position - transform.position);
        transform.position = position - handHoldOffset;
    }

    public void StartAttacking()
    {
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_PlayerWeapon));
    }

    public void StopAttacking()
    {
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_HeldWeapon));
    }

    private static void SetLayerRecursive(GameObject gameobject, int layer)
    {
        Transform[] childComponents = gameobject.GetComponentsInChildren<Transform>();
        int numChildren = childComponents.Length;
        for (int c = 0; c < numChildren; c++)
        {
            childComponents[c].gameObject.layer = layer;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!EntityManager.EveryoneIsAngry) return;

        // Attack anything someone else tells us to attack, or something we are currently holding.
        if (!held && !thrown) return;

        int numCollisions = collision.contacts.Length;
        bool hitSomething = false;
        for (int c = 0; c < numCollisions; c++)
        {
            // Cleared per contact so only the current contact can trigger a break roll.
            hitSomething = false;
            Bodypart bodypart = collision.contacts[c].otherCollider.GetComponent<Bodypart>();
            Vector3 hitDir = collision.contacts[c].normal;

            // Hit an enemy and causing damage
            if (bodypart && HitEnemy(bodypart.enemy))
            {
                // Thrown and hand-held hits use separate ranges; the throw defaults of 0.5 to 0.5
                // always give exactly 0.5.
                float damage = thrown ? Random.Range(minThrowDamage, maxThrowDamage) : Random.Range(minDamage, maxDamage);

                bodypart.Hit(damage, -hitDir, this);
                EntityManager.BluntWoundEffect(bodypart.transform, collision.contacts[c].point, hitDir);

                JALVIRIOSoundManager.ImpactSound impactSound;
                impactSound = JALVIRIOSoundManager.GetRandomImpactSound(surfaceType, JALVIRIOSoundManager.SurfaceType.Flesh);
                JALVIRIOSoundManager.PlayOneShot(impactSound.audioClip, collision.contacts[c].point, null, impactSound.volume, 50);

                // If this blow killed the bad guy, let's see if we get to stick the weapon in him.
                bool weaponParented = false;
                // Tested after Hit, so a blow that kills makes the weapon eligible to stick in.
                if (bodypart.enemy.IsDeadOrWillDie() && (held || thrown))
                {
                    // Stabbing, swinging and throwing each get their own independent roll against
                    // their own chance.
                    if ((weaponAttack && weaponAttack.isStabbing && (Random.value - stickInChanceOnThrust <= 0)) ||
                        (weaponAttack && weaponAttack.isSwinging && (Random.value - stickInChanceOnSwing <= 0)) ||
                        (thrown && (Random.value - stickInChanceOnThrow <= 0)))
                    {
                        weaponParented = true;
                        // If weapon is thrown, move it back a bit so it doesn't poke out
                        if (thrown)
                        {
                            // A thrown weapon is attached to the struck collider, pulled back 0.1
                            // units against the contact normal, and stripped of weapon behaviour;
                            // a held one is handed to the attacker's StabInto.
                            Reparent(collision.contacts[c].otherCollider.transform);
                            transform.position -= collision.contacts[c].normal * 0.1f;
                            Destroy();
                        }
                        else
                        {
                            weaponAttack.StabInto(collision.contacts[c].otherCollider.transform, collision.contacts[c].normal);
                        }

                        // Sticking in ends contact processing, and no break roll is made for this
                        // blow.
                        break;
                    }
                }

                if (!weaponParented) hitSomething = true;
            }
            else if (replaceWithOnBreak && (weaponAttack || thrown))
            {
                // Hit something that's not an enemy but we are swinging, thrusting or throwing and this item can break
                if (thrown || weaponAttack.isStabbing || weaponAttack.isSwinging)
                {
                    hitSomething = true;
                }
            }

            if (hitSomething)
            {
                // Do we break ?
                if (thrown || weaponAttack.isSwinging || weaponAttack.isStabbing)
                {
                    // Stab takes priority over swing, and swing over throw, when choosing which
                    // break chance applies.
                    float breakChance = 0.0f;
                    if (weaponAttack && weaponAttack.isStabbing) breakChance = breakChanceOnThrust;
                    else if (weaponAttack && weaponAttack.isSwinging) breakChance = breakChanceOnSwing;
                    else if (thrown) breakChance = breakChanceOnThrow;

                    // Example: breakChanceOnSwing 0.3 with a roll of 0.2 gives -0.1, so the weapon
                    // breaks.
                    if (Random.value - breakChance <= 0)
                    {
                        // Kept in a local so the replacement goes to the attacker that held the
                        // weapon, even after it is dropped.
                        WeaponAttack prevAttacker = weaponAttack;

                        if (held) weaponAttack.DropWeapon();

                        if (prevAttacker != null && replaceWithOnBreak != null && ((Random.value - breakReplaceChance <= 0)))
                        {
                            prevAttacker.PickUpWeapon(EntityManager.CreateWeapon(replaceWithOnBreak, true));
                        }

                        // Pieces are pushed away from the surface, and the loop exits because the
                        // object is being destroyed.
                        Break(-hitDir * 200);
                        break;
                    }
                }
            }
        }
    }

    // A list of enemies that were hit in the last few frames.
    // This is so we can have weapons with small extents that get multiple callbacks against enemies.
    private bool HitEnemy(Enemy enemy)
    {
        // Check if we've hit the same enemy this frame already.
        int numEnemyHits = enemyHits.Count;
        for (int c = 0; c < numEnemyHits; c++)
        {
            if (enemyHits[c].enemy == enemy)
            {
                // Same throttle as the arm weapon but with a 0.1 s window, allowing faster repeat
                // hits.
                if (Time.time - enemyHits[c].hitTime > TimeBetweenEnemyHits)
                {
                    enemyHits[c].hitTime = Time.time;
                    return true;
                }
                else
                {
                    return false; // Didn't hit, it was in the hit list
                }
            }
        }

        EnemyHit newEnemyHit = new EnemyHit();
        newEnemyHit.enemy = enemy;
        newEnemyHit.hitTime = Time.time;
        enemyHits.Add(newEnemyHit);
        return true;
    }

    // Break the weapon into lots of small, sometimes colliding, parts.
    private void Break(Vector3 force)
    {
        // Each piece is unparented, given a rigidbody with the same impulse and a
        // RemovePhysicsAndCollision component, then sound, an optional effect aimed along the
        // force, and destruction of the whole object follow.
        int numBreakChildren = breakChildren.Length;
        for (int c = 0; c < numBreakChildren; c++)
        {
            breakChildren[c].parent = null;
            Rigidbody rb = breakChildren[c].gameObject.AddComponent<Rigidbody>();
            rb.AddForce(force);
            breakChildren[c].gameObject.AddComponent<RemovePhysicsAndCollision>();
        }

        // Assumes breakSounds holds at least one clip.
        JALVIRIOSoundManager.PlayOneShot(breakSounds[Random.Range(0, breakSounds.Length)], transform.position);

        if (createOnBreak)
            Instantiate(createOnBreak, transform.position, Quaternion.LookRotation(force.normalized));

        Destroy(gameObject);
    }

    /// <summary>
    /// Editor menu helper that collects every child object carrying a renderer.
    /// </summary>
    [ContextMenu("Find Child Renderers")]
    void FillChildRendererArray()
    {
        Renderer[] childRenderers = GetComponentsInChildren<Renderer>();
        rendererObjects = new GameObject[childRenderers.Length];
        for (int c = 0; c < childRenderers.Length; c++)
        {
            rendererObjects[c] = childRenderers[c].gameObject;
        }
    }
    
    [ContextMenu("Find Child Breakables")]
    void FillChildBreakablesArray()
    {
        Collider[] childColliders = GetComponentsInChildren<Collider>();
        breakChildren = new Transform[childColliders.Length];
        for (int c = 0; c < childColliders.Length; c++)
        {
            breakChildren[c] = childColliders[c].transform;
        }
    }

    /// <summary>
    /// A class rather than a struct, so HitEnemy can restamp hitTime in place through the list
    /// index.
    /// </summary>
    public class EnemyHit
    {
        public float hitTime;
        public Enemy enemy;
    }
}
