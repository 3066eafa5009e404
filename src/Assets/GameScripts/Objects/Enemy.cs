/*
 * Drives one enemy on a navigation agent. Init fetches components, hooks up click handling and,
 * for cowardly or aggressive enemies, starts a once-per-second search loop. While the enemy is
 * alive and visible, Update runs either the passive wander logic or the active chase or flee
 * logic. The BehaviourActivated setter switches between the two, changing agent speed and, for
 * cowards, starting or stopping a water check. Damage lowers current_hp, and Death disables the
 * component and the agent, posts a kill message and raises OnDeath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Enemy : MonoBehaviour, IDamagable, ILootable {

    #region Public prop
    public int ID;
    public string Name;
    public Sprite Icon;
    public float target_find_distance;
    public float target_miss_time;
    public float attack_range;
    public float attack_damage;
    public float passive_speed;
    public float active_speed;
    public bool is_coward;
    public bool is_agressive;
    public float max_hp;
    public float current_hp;
    public int xp;

    [Space]
    public SpriteRenderer find_zone;
    public SpriteRenderer target_zone;

    [Space]
    public Animator anim;
    public int attack_types;

    [Space]
    public Loot loot_info;

    [Space]
    public AudioClip[] random_sounds;
    /// <summary>
    /// Counts down only during passive updates, so the first random sound comes after ten seconds
    /// of passive time and later ones every 10 to 20 seconds.
    /// </summary>
    private float random_sound_timer = 10f;

    public LayerMask water_mask;
    #endregion

    #region Private prop
    NavMeshAgent agent;

    /// <summary>
    /// Accumulates passive time in the current wander state; once it exceeds max_time_this_state,
    /// ChangeState picks a new target.
    /// </summary>
    float state_time;
    float max_time_this_state;

    /// <summary>
    /// The destination handed to the agent each frame; AuxHighlight also moves the target marker
    /// here.
    /// </summary>
    Vector3 motion_target;

    /// <summary>
    /// Set from Init and replaced by whatever damaged this enemy.
    /// </summary>
    Transform object_of_interest;
    bool behaviour_activated;
    /// <summary>
    /// Seconds the target has spent beyond target_find_distance while active, counted in one-second
    /// ticks by crt_SerchForOOI.
    /// </summary>
    float missing_timer;

    bool dead;

    AudioSource source;

    Color normal_color = new Color(1f, 1f, 1f, 1f);
    Color transpanent_color = new Color(1f, 1f, 1f, 0.4f);

    /// <summary>
    /// While set, a coward keeps heading to a zone point chosen to escape water instead of
    /// recomputing its flee direction.
    /// </summary>
    bool anti_water_flag;

    /// <summary>
    /// Update does nothing while this is false; it is changed through Visible.
    /// </summary>
    bool visible;
    #endregion

    #region Events
    public event Action<Enemy> OnDeath;
    #endregion

    #region Custom prop
    public bool BehaviourActivated {
        get {
            return behaviour_activated;
        }
        set {
            behaviour_activated = value;
            // The coroutine is started by name so that the name-based StopCoroutine on the next
            // line can stop it.
            if (behaviour_activated && is_coward) StartCoroutine("crt_CowardAntiWaterCheck");
            if (!behaviour_activated && is_coward) StopCoroutine("crt_CowardAntiWaterCheck");
            // For example, with active_speed 6 and passive_speed 2, the enemy chases or flees at 6
            // and wanders at 2.
            agent.speed = value ? active_speed : passive_speed;
        }
    }
    private float GetSpeed() {
        // The distance between p + velocity and p is the velocity's magnitude, so this gives
        // current speed as a fraction of configured speed; velocity 3 with speed 6 gives 0.5 for
        // the animator.
        return Vector3.Distance(agent.velocity + transform.position, transform.position) / agent.speed;
    }
    public bool Dead {
        get {
            return dead;
        }
    }
    #endregion

    #region Mono methods
    void Update() {
        // Dead enemies and enemies flagged invisible skip all behaviour and animator speed
        // updates.
        if (dead || !visible) return;

        if (BehaviourActivated) ActiveBehaviourUpdate();
        else PassiveBehaviourUpdate();

        anim.SetFloat("Speed", GetSpeed());
    }
    #endregion

    #region Custom methods
    /// <summary>
    /// Must run before Update or BehaviourActivated is used, because it fetches the agent. It
    /// returns the enemy itself so callers can chain calls.
    /// </summary>
    public Enemy Init(Transform ooi) {
        agent = GetComponent<NavMeshAgent>();
        HideHighlight();

        object_of_interest = ooi;

        // Holds position for half a second before the first wander choice.
        Idle(.5f);

        EventTrigger et = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        // Clicking the enemy forwards this instance to the main controller.
        entry.callback.AddListener((eventData) => MainController.Instance.EnemyClick(this));
        et.triggers.Add(entry);

        source = GetComponent<AudioSource>();

        // Only cowards and aggressive enemies search for the target; other enemies wander until
        // they are damaged.
        if (is_coward || is_agressive) InitActive();

        return this;
    }
    public void InitActive() {
        StartCoroutine(crt_SerchForOOI());
    }
    public void TakeDamage(float value, IDamagable sender) {
        if (dead) return;
        // The attacker becomes the target and activates behaviour even on enemies that never
        // search. Resetting missing_timer stops the search loop from dropping the target at once.
        object_of_interest = (sender as MonoBehaviour).transform;
        if (!behaviour_activated) BehaviourActivated = true;
        missing_timer = 0;
        TakeDamage(value);
    }
    public void TakeDamage(float value) {
        if (dead) return;

        current_hp -= value;

        // A hit that takes HP to zero or below kills the enemy; any other hit plays the damage
        // reaction.
        if (current_hp <= 0f) {
            Death();
        }
        else {
            anim.SetTrigger("Damaged");
        }
    }
    public float GetCurrentHP() {
        return current_hp;
    }
    public float GetMaxHP() {
        return max_hp;
    }
    /// <summary>
    /// Applies attack_damage only if the current target has a PlayerScript; NPCAnimations calls
    /// this from an animation event.
    /// </summary>
    public void Attack() {
        if (dead) return;
        PlayerScript ps;
        if ((ps = object_of_interest.GetComponent<PlayerScript>()) == null) return;

        ps.TakeDamage(attack_damage);
    }
    void Death() {
        anim.SetTrigger("Death");
        dead = true;
        // Disabling the component stops Update; the coroutines end on their next tick through
        // their own dead checks.
        enabled = false;
        agent.enabled = false;
        // The kill message carries the enemy's icon and its xp reward.
        MessageQueue.Add(new Message(" killed", Icon, xp));
        if (OnDeath != null) OnDeath(this);
    }

    void HideHighlight() {
        find_zone.gameObject.SetActive(false);
        target_zone.gameObject.SetActive(false);
    }
    void AuxHighlight() {
        // Spins the target marker one degree per call and places it on the current destination.
        target_zone.transform.Rotate(0, 0, 1);
        target_zone.transform.position = motion_target;
        Debug.DrawLine(transform.position, target_zone.transform.position);
    }
    #endregion

    #region Behavior methods
    void ActiveBehaviourUpdate() {
        if (is_coward) {
            CowardBehaviourUpdate();
            return;
        }
        AgressiveBehaviourUpdate();
    }
    void CowardBehaviourUpdate() {
        if (!anti_water_flag) {
            // Flees along the line from the target through the enemy: with the enemy at (0,0,0)
            // and the target at (2,0,0), the destination is (-2,0,0). It is recomputed every frame
            // so it stays ahead.
            motion_target = Position + (Position - object_of_interest.position);
        }
        agent.SetDestination(motion_target);
    }
    void AgressiveBehaviourUpdate() {
        float dist = Vector3.Distance(transform.position, object_of_interest.position);
        bool in_attack_range = dist < attack_range;
        // The attack trigger fires only on the frame the enemy enters range, judged against the
        // animator's stored InAttackRange from the previous frame.
        if(in_attack_range && !anim.GetBool("InAttackRange")) {
            anim.SetTrigger("StartAttack");
        }
        anim.SetBool("InAttackRange", in_attack_range);

        //Find position
        motion_target = object_of_interest.position;
        // Inside attack range the agent holds its current spot; outside it, the agent chases the
        // target.
        agent.SetDestination( in_attack_range ? Position : object_of_interest.position);

        // Each frame the enemy turns 10% of the remaining angle toward the target, so it keeps
        // facing the target even while standing still.
        transform.rotation = Quaternion.Slerp(transform.rotation,
            Quaternion.LookRotation(object_of_interest.transform.position - transform.position), 0.1f);
    }
    void PassiveBehaviourUpdate() {
        state_time += Time.deltaTime;

        // If there are no clips, the timer stays at or below zero and nothing plays.
        if (random_sound_timer <= 0f) {
            if (random_sounds.Length > 0) {
                random_sound_timer = UnityEngine.Random.Range(10f, 20f);
                source.clip = random_sounds[UnityEngine.Random.Range(0, random_sounds.Length)];
                source.Play();
            }
        } else {
            random_sound_timer -= Time.deltaTime;
        }

        if (state_time > max_time_this_state) {
            ChangeState();
        }

        agent.SetDestination(motion_target);
    }
    void ChangeState() {
        // There is a 30% chance to stay in place and a 70% chance to walk to a point from
        // TargetPointRequest. Each state then lasts 3 to 9 seconds.
        motion_target = UnityEngine.Random.value > .7f ? transform.position : TargetPointRequest();
        state_time = 0;
        max_time_this_state = UnityEngine.Random.Range(3f, 9f);
    }
    void Idle(float time = 0) {
        motion_target = transform.position;
        state_time = 0;
        // A time of zero picks a random 3 to 9 second duration; any other value is used as given.
        max_time_this_state = time == 0 ? UnityEngine.Random.Range(3f, 9f) : time;
    }

    /// <summary>
    /// Supplies random destinations for wandering and water escape; SpawnZone assigns its point
    /// picker here.
    /// </summary>
    public Func<Vector3> TargetPointRequest;

    #endregion
    #region Coroutine methods
    IEnumerator crt_CowardAntiWaterCheck() {
        WaitForSeconds wfs = new WaitForSeconds(1f);
        while (true) {
            if (dead) break;

            // Once per second, looks for water-layer colliders within 1 unit.
            Collider[] colliders = Physics.OverlapSphere(transform.position, 1, water_mask);
            if (colliders.Length > 0) {
                anti_water_flag = true;
                motion_target = TargetPointRequest();
            }
            // The flag clears once the enemy is within 3 units of the escape point, which hands
            // control back to the flee direction.
            if(anti_water_flag && Vector3.Distance(transform.position, motion_target) < 3) {
                anti_water_flag = false;
            }
            yield return wfs;
        }
    }
    IEnumerator crt_SerchForOOI() {
        float tick_time = 1f;
        WaitForSeconds wfs = new WaitForSeconds(tick_time);
        while (true) {
            if (dead) break;

            if (!BehaviourActivated && Vector3.Distance(transform.position, object_of_interest.position) < target_find_distance) {
                BehaviourActivated = true;
                missing_timer = 0;
            }
            // With target_miss_time 5, six consecutive out-of-range ticks (timer 6 > 5) turn
            // behaviour off. Any tick in range, or any tick while inactive, resets the timer.
            if (BehaviourActivated && Vector3.Distance(transform.position, object_of_interest.position) > target_find_distance) {
                missing_timer += tick_time;
            }
            else missing_timer = 0;
            if (missing_timer > target_miss_time) BehaviourActivated = false;

            yield return wfs;
        }
    }
    #endregion

    #region Cross script methods
    public Vector3 Position {
        get {
            return transform.position;
        }
        set {
            transform.position = value;
        }
    }
    public bool IsContainer {
        get {
            // Counts as a container only if it has a loot object holding at least one item.
            return loot_info != null && loot_info.list.Count != 0;
        }
    }
    public Loot LootInfo {
        get {
            return loot_info;
        }
    }
    public bool Visible {
        get {
            return visible;
        }
        set {
            // Hiding also disables the animator and the agent, which freezes both animation and
            // movement.
            visible = value;
            anim.enabled = value;
            agent.enabled = value;
        }
    }
    #endregion
}
