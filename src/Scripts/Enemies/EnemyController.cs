/*
 * Creates enemies and tracks them in list_of_enemies. Init must run first: it creates the list,
 * keeps the player and initialises every spawn zone. MassSpawn asks each zone to spawn until it
 * reports no more are allowed; CreateEnemy instantiates the prefab for a 1-based id under parent
 * and names it with a running count shared by all controllers.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public List<Enemy> list_of_enemies;
    public Enemy[] source;
    public Transform parent;
    public SpawnZone[] spawn_zones;

    private static int _created = 0;
    Transform player;

    public void Init(Transform player)
    {
        list_of_enemies = new List<Enemy>();
        this.player = player;

        foreach (var zone in spawn_zones)
        {
            zone.Init();
        }

    }

    public void MassSpawn()
    {
        foreach (var zone in spawn_zones)
        {
            while (zone.SpawnAllowed)
            {
                zone.Spawn();
            }
        }
    }

    public Enemy CreateEnemy(int id,Vector3 position)
    {
        GameObject en=Instantiate(source[id-1].gameObject);
        en.name = source[id - 1].Name + "-" + ++_created;
        en.transform.SetParent(parent);
        en.transform.position = position;
        Enemy enemy = en.GetComponent<Enemy>();
        enemy.Init(player);
        list_of_enemies.Add(enemy);
        return enemy;        
    }
}
