/*
 * Keeps an arm-mounted weapon locked to a fixed local pose under its parent. While enemies are
 * angry, it turns collisions with enemy body parts into damage, a blunt wound effect, a random
 * sound and special charge for the main player. Attack state exists only as the physics layer of
 * the object and all its children: StartAttacking sets the player-weapon layer, and StopAttacking
 * (also run on enable) sets the held-weapon layer. Repeat contacts against one enemy are throttled
 * by a list of per-enemy last-hit times.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmsWeapon : MonoBehaviour
{
    private const string Layer_Default = "Default";
    private const string Layer_UnusedWeapon = "UnusedWeapon";
    private const string Layer_PlayerWeapon = "PlayerWeapon";
    private const string Layer_HeldWeapon = "HeldWeapon";
    private const string Layer_EnemyWeapon = "EnemyWeapon";

    private const float TimeBetweenEnemyHits = 0.4f; // Allows for multihits, but they don't have to be at exactly the same position

    public AudioClip[] sounds;
    /// <summary>
    /// Local pose reapplied every LateUpdate and FixedUpdate, so any physics or animation drift
    /// relative to the parent is undone each frame.
    /// </summary>
    public Vector3 position = new Vector3(0, -1.62f, 0);
    public Quaternion rotation = Quaternion.Euler(270, 0, 0);

    /// <summary>
    /// Each accepted hit draws a uniform damage value between these, for example between 0.1 and
    /// 0.4 with the defaults.
    /// </summary>
    public float minDamage = 0.1f;
    public float maxDamage = 0.4f;

    private List<Weapon.EnemyHit> enemyHits = new List<Weapon.EnemyHit>(8);
    
    private void OnEnable()
    {
        StopAttacking();
    }

    public void StartAttacking()
    {
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_PlayerWeapon));
    }

    public void StopAttacking()
    {
        SetLayerRecursive(gameObject, LayerMask.NameToLayer(Layer_HeldWeapon));
    }

    /// <summary>
    /// GetComponentsInChildren includes the root's own Transform, so the root changes layer along
    /// with its children.
    /// </summary>
    private static void SetLayerRecursive(GameObject gameobject, int layer)
    {
        Transform[] childComponents = gameobject.GetComponentsInChildren<Transform>();
        int numChildren = childComponents.Length;
        for (int c = 0; c < numChildren; c++)
        {
            childComponents[c].gameObject.layer = layer;
        }
    }

    private void LateUpdate()
    {
        SetPosition();
    }

    private void FixedUpdate()
    {
        SetPosition();
    }

    private void SetPosition()
    {
        transform.localPosition = position;
        transform.localRotation = rotation;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!EntityManager.EveryoneIsAngry) return;

        int numCollisions = collision.contacts.Length;
        // Each contact point is tested separately, but HitEnemy turns down repeats within 0.4 s,
        // so several contacts on one enemy in one collision give one hit.
        for (int c = 0; c < numCollisions; c++)
        {
            Bodypart bodypart = collision.contacts[c].otherCollider.GetComponent<Bodypart>();
            Vector3 hitDir = collision.contacts[c].normal;

            // Hit an enemy and causing damage
            if (bodypart && HitEnemy(bodypart.enemy))
            {
                EntityManager.MainPlayer.AddSpecial(0.1f);
                float damage = Random.Range(minDamage, maxDamage);
                bodypart.Hit(damage, -hitDir, null);
                EntityManager.BluntWoundEffect(bodypart.transform, collision.contacts[c].point, hitDir);
                // The random index assumes sounds has at least one clip.
                JALVIRIOSoundManager.PlayOneShot(sounds[Random.Range(0, sounds.Length)], collision.contacts[c].point, null, 0.5f, 50);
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
                // Example: last hit at 2.0 s and a contact at 2.3 s gives 0.3, not above 0.4, so
                // it is rejected; a contact at 2.5 s is accepted and restamps the entry.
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

        // The first contact with an enemy not in the list always counts as a hit and starts its
        // timer.
        Weapon.EnemyHit newEnemyHit = new Weapon.EnemyHit();
        newEnemyHit.enemy = enemy;
        newEnemyHit.hitTime = Time.time;
        enemyHits.Add(newEnemyHit);
        return true;
    }
}
