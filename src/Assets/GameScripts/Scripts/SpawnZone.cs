/*
 * Spawns enemies from the source list at random points inside boxes taken from child BoxColliders.
 * After each spawned enemy dies, it spawns a replacement respawn_time seconds later. Init must run
 * first because it creates the lists and caches the box bounds. Each spawned enemy uses
 * GetRndPointInZone for its wander and escape targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnZone : MonoBehaviour {

    public List<Enemy> source;
    Bounds[] spawn_zone;
    List<Enemy> spawned;
    List<Vector3> used_rnd_points;
    public LayerMask spawn_allow_layers;

    public int max_count;
    public float respawn_time;

    #region Custom methods
    public void Init() {
        spawned = new List<Enemy>();
        used_rnd_points = new List<Vector3>();
        BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
        spawn_zone = new Bounds[colliders.Length];
        for (int i = 0; i < spawn_zone.Length; i++) {

            spawn_zone[i] = colliders[i].bounds;
            // After caching, only the stored bounds are used and the colliders are switched off.
            colliders[i].enabled = false;
        }
    }
    public Enemy Spawn() {
        // An inactive zone spawns nothing and returns null.
        if (!gameObject.activeSelf) return null;

        // Picks a source prefab uniformly at random and spawns it by ID.
        int rnd_en = source[UnityEngine.Random.Range(0, source.Count)].ID;
        Vector3 rnd_position = GetRndPointInZone();
        Enemy new_enemy = MainController.Instance.enemy_controller.CreateEnemy(rnd_en , rnd_position);
        // The new enemy is also subscribed, so every death in this zone schedules one more spawn.
        new_enemy.OnDeath += Respawn;
        new_enemy.TargetPointRequest = GetRndPointInZone;
        // Enemies stay in this list after death, so SpawnAllowed compares max_count with every
        // enemy spawned so far.
        spawned.Add(new_enemy);
        return new_enemy;
    }
    void Respawn(Enemy sender) {
        StartCoroutine(crt_DelayedRespawn());
    }
    IEnumerator crt_DelayedRespawn() {
        yield return new WaitForSeconds(respawn_time);
        // Only the active check in Spawn applies here; SpawnAllowed is not consulted.
        Spawn();
    }
    #endregion

    #region Cross script methods
    public bool SpawnAllowed {
        get {
            return
                spawned.Count < max_count &&
                gameObject.activeSelf;
        }
    }
    public Vector3 GetRndPointInZone() {
        RaycastHit hit;
        float y = transform.position.y;
        Bounds b = spawn_zone[UnityEngine.Random.Range(0, spawn_zone.Length)];
        Vector3 rnd_point = new Vector3(
            UnityEngine.Random.Range(b.min.x, b.max.x),
            y,
            UnityEngine.Random.Range(b.min.z, b.max.z));
        // Casts down from 100 units above the point onto the allowed layers. With the zone at y 0
        // and ground at 2.5, the point gets y 2.5; on a miss it keeps the zone's y.
        if (Physics.Raycast(rnd_point + Vector3.up * 100f, Vector3.down, out hit, Mathf.Infinity, spawn_allow_layers)) {
            rnd_point.y = hit.point.y;
        }
        return rnd_point;
    }
    #endregion
}
