/*
 * Declares serializable data for world objects: gathering multipliers, loot lists, equipment stats
 * and consumable stats. It also declares the InteractableObject component that carries this data.
 * The component forwards clicks to the main controller and tracks HP clamped between zero and max.
 * It raises OnDamageTaken on each hit and OnDeath when HP reaches zero, and TakeDamage also spawns
 * the drop items. OnDestroyed fires when the component is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

[System.Serializable]
public class GatherInfo {
    public GatherType type;
    public float multipler = 3f;
    public List<int> drop;

    public GatherInfo() {
        drop = new List<int>();
    }

    public float GetDmgMul(GatherType gt) {
        // The multiplier applies only when the tool type matches and is not Nothing. With
        // multipler 3, a matching gather of 10 removes 30 HP; any other type gives 1.
        return gt == type && gt != GatherType.Nothing ? multipler : 1f;
    }
}
[System.Serializable]
public class Loot {
    /// <summary>
    /// Item IDs; duplicates are allowed, and Remove deletes only the first match.
    /// </summary>
    public List<int> list;
    public int max_size;
    public bool only_get;

    public Loot() {
        list = new List<int>();
    }

    /// <summary>
    /// The attribute keeps the event's backing field out of serialization.
    /// </summary>
    [field: NonSerialized]
    public event Action OnValueChanged;
    public void Add(InteractableObject io) {
        Add(io.ID);
    }
    public void Add(int io) {
        list.Add(io);
        if(OnValueChanged != null) OnValueChanged();
    }
    public void AddRange(int[] io) {
        list.AddRange(io);
        if (OnValueChanged != null) OnValueChanged();
    }
    public void Remove(int io) {
        list.Remove(io);
        if (OnValueChanged != null) OnValueChanged();
    }
}
[System.Serializable]
public class EqipableItemInfo {
    public GatherType type;
    public float max_capacity;
    public float capacity;
    public float base_value;
    public float effective_range;
    public float attack_cd;

    public int consumable_item;
    public Vector3 in_hand_position;
    public Vector3 in_hand_rotation;

    public bool UseConsumes {
        get {
            // A consumable_item of zero means using the item consumes nothing.
            return consumable_item != 0;
        }
    }
    public bool Ranged {
        get {
            // An item counts as ranged only when its range exceeds DefaultValues.MeleeRange.
            return effective_range > DefaultValues.MeleeRange;
        }
    }
}
[System.Serializable]
public class ConsumableInfo {
    public List<Stat> consume_stats;

    public ConsumableInfo() {
        consume_stats = new List<Stat>();
    }
}

public class InteractableObject : MonoBehaviour, IDamagable {

    #region Public prop
    public int ID;
    public string io_name;
    public Sprite icon;

    /// <summary>
    /// Private but serialized, so the inspector can set them while code goes through MaxHP and HP.
    /// </summary>
    [SerializeField]
    private float max_hp;
    [SerializeField]
    private float current_hp;

    public bool is_obstacle;
    public bool is_selectable;
    public bool is_attackable;
    public bool is_collectable;
    public bool is_container;
    public bool is_gatherable;
    public bool is_workspace;
    public bool is_eqipable;
    public bool is_consumable;
    public bool is_building;
    public bool has_drop;

    public GatherInfo gather_info;
    public Loot loot_info;
    public Loot drop_info;
    public List<int> craft_recipes_id;
    public ConsumableInfo consumable_info;
    public EqipableItemInfo eqipable_info;
    #endregion

    #region Properties
    public float MaxHP {
        get {
            return max_hp;
        }

        set {
            max_hp = value;
        }
    }

    public float HP {
        get {
            return current_hp;
        }

        set {
            current_hp = value;
        }
    }

    #endregion
    #region Mono methods
    private void Start() {
        EventTrigger et = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        // Clicks on the object are forwarded to the main controller with this instance.
        entry.callback.AddListener((eventData) => MainController.Instance.IOClick(this));
        et.triggers.Add(entry);
    }
    #endregion

    #region Events
    public event Action<InteractableObject> OnDeath;
    public event Action<InteractableObject> OnDestroyed;
    public event Action<InteractableObject> OnDamageTaken;
    
    #endregion

    #region Custom methods
    public void TakeDamage(float value) {
        // Objects already at zero ignore further damage, so death and drops happen once.
        if (current_hp == 0) return;
        // A hit of 25 on 10 HP leaves 0; a negative value heals, up to max_hp.
        current_hp = Mathf.Clamp(current_hp - value, 0, max_hp);

        if (OnDamageTaken != null) OnDamageTaken(this);

        if (current_hp == 0) {
            if (OnDeath != null) OnDeath(this);

            // Each drop ID builds one object at the object's position offset by
            // Aux.RndXZCircle(1f).
            List<int> dropInfo = drop_info.list;
            for (int i = 0; i < dropInfo.Count; i++) {
                IOCollection.Build(dropInfo[i], transform.position + Aux.RndXZCircle(1f));
            }
        }
    }
    public void TakeDamage(float value, IDamagable sender) {
        // The sender is ignored; the damage is applied as if there were no sender.
        TakeDamage(value);
    }
    public float GetCurrentHP() {
        return current_hp;
    }
    public float GetMaxHP() {
        return max_hp;
    }
    public void Gather(float value, GatherType type) {
        // Unlike TakeDamage, this has no early return at zero HP and spawns no drops.
        current_hp = Mathf.Clamp(current_hp - value * gather_info.GetDmgMul(type), 0, max_hp);

        if (OnDamageTaken != null) OnDamageTaken(this);

        if (current_hp == 0) {
            if (OnDeath != null) OnDeath(this);
        }
    }

    private void OnDestroy() {
        // Lets listeners react when the component is destroyed, for any reason.
        if (OnDestroyed != null) OnDestroyed(this);
    }
    #endregion

    #region Custom Options
    public bool HasAdvancedOptions {
        get {
            return GetComponent<AdvancedIOOptions>() != null;
        }
    }
    public AdvancedOption[] AdvancedOptions {
        get {
            // Returns null when there is no AdvancedIOOptions component, and otherwise a new array
            // on each read.
            return HasAdvancedOptions ? GetComponent<AdvancedIOOptions>().options.ToArray() : null;
        }
    }
    #endregion

    #region Debug methods

    [ContextMenu("Randomize Scale")]
    public void RandomizeScale() {
        // Sets a uniform scale between 1 and 2.
        float rnd = UnityEngine.Random.value + 1;
        transform.localScale = Vector3.one * rnd;
    }

    #endregion


    public bool IsContainer {
        get {
            return is_container;
        }
    }
    public Loot LootInfo {
        get {
            return loot_info;
        }
    }
}
