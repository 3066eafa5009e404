/*
 * Serializable snapshot of a level that StaticData writes and reads through PlayerPrefsSerializer.
 * It holds placed objects with their positions, loot attached to containers, the player's items,
 * position and stats, destroyed tree IDs and tutorial progress. Positions are kept as separate
 * float fields behind Vector3 properties, so the stored data holds only plain numbers.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelData
{
    [System.Serializable]
    public class InterractableObjectLevelData
    {
        public int id;
        public float x;
        public float y;
        public float z;

        public Vector3 position
        {
            get { return new Vector3(x, y, z); }
            set
            {
                x = value.x;
                y = value.y;
                z = value.z;
            }
        }
    }

    [System.Serializable]
    public class DefaultInterractableObjectLevelData : InterractableObjectLevelData
    {
        /// <summary>
        /// Extends the object record with a transform index and a destroyed flag for objects that
        /// exist in the level from the start.
        /// </summary>
        public int transform_index;
        public bool destroyed;
    }

    [System.Serializable]
    public class AttachedLootLevelData
    {
        /// <summary>
        /// Holds a reference to the object's record rather than a copy of its id, so the loot
        /// follows that record.
        /// </summary>
        public InterractableObjectLevelData object_save_id;
        public Loot loot;
    }

    public List<InterractableObjectLevelData> list;

    public List<AttachedLootLevelData> attached_loot;

    public List<int> player_loot;

    public List<int> destroyed_trees;

    public List<DefaultInterractableObjectLevelData> existing_objects_list;
    public List<AttachedLootLevelData> existing_objects_attached_loot;

    public float x, y, z;
    public float hp;
    public float hunger;
    public int tutor_state;
    public int tutor_value;

    public Vector3 player_position
    {
        get { return new Vector3(x, y, z); }
        set
        {
            x = value.x;
            y = value.y;
            z = value.z;
        }
    }

    /// <summary>
    /// A fresh snapshot has all lists empty, full HP of 200, hunger of 125 and tutorial state 0.
    /// </summary>
    public LevelData()
    {
        list = new List<InterractableObjectLevelData>();
        attached_loot = new List<AttachedLootLevelData>();
        existing_objects_list = new List<DefaultInterractableObjectLevelData>();
        existing_objects_attached_loot = new List<AttachedLootLevelData>();
        player_loot = new List<int>();
        destroyed_trees = new List<int>();
        hp = DefaultValues.DefaultHP;
        hunger = DefaultValues.DefaultHunger;
    }
}
