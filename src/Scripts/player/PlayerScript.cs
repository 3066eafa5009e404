/*
 * Controls the player character: navmesh movement toward a DestinationInfo, actions fired on
 * reaching it, melee or ammunition-consuming ranged combat, equipment, hp and hunger stats, and
 * the path marker. Init must run before use. It sets up the backpack, a bare-hands default item
 * and the stat sliders, and it starts a coroutine that drains hunger. Each frame, Update
 * recomputes the path, updates the marker, runs Fight while there is a target and feeds speed and
 * turn values to the animator. FixedUpdate decides when the destination's action fires. All damage
 * goes through HiddenDamage, which refreshes the low-HP overlay and calls Death at zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;


public class PlayerScript : MonoBehaviour,IDamagable {

	#region INSPVAR
	[Header("General")]
	public PlayerContainer backpack;
	public Animator anim;
	public Transform weapon_handler;
	public PlayerSounds sounds;

	[Header("Stats")]
	public Stat hp;
	public Stat hunger;

	[Header("Path")]
	public SpriteRenderer sprite_target;
	public Sprite walk_sprt;
	public Sprite select_sprt;
	public float speed;

	[Header("UI")]
	public Sprite default_eqipable_icon;
	[SerializeField] Image eqipable_icon;
	#endregion



	#region PUBLICVAR
	[HideInInspector] public bool inactive;
	[HideInInspector] public bool brake_action_on_water_collision;
	/// <summary>
	/// Reading position returns the tracked target's position while a target is set; assigning
	/// position drops the target.
	/// </summary>
	public DestinationInfo destiny;
	#endregion


	#region PRIVATEVAR
	InteractableObject equiped_item;
	InteractableObject default_equiped_item;
	NavMeshAgent agent;
	IDamagable target_enemy;
	Dictionary<string, Stat> stats;

	//map
	bool target_shown;

	//time
	float cd_timer;
	#endregion


    #region DELEGATE
    public event Action OnDamageTaken;
    public event Action<int> OnEqip;
    public event Action<int> OnConsume;
    public event Action<int> OnKill;
    #endregion


    #region INIT/CTOR
    public void Init(){

		//getting components
		agent = GetComponent<NavMeshAgent>();

		//inventory init
		backpack.Init(); 
		backpack.owner = transform;

		//default settings
		default_equiped_item = new InteractableObject();
		default_equiped_item.is_eqipable = true;
		default_equiped_item.icon = default_eqipable_icon;
		default_equiped_item.eqipable_info = DefaultValues.default_equiped_item_info;
		equiped_item = default_equiped_item;

		//stats init
		stats = new Dictionary<string, Stat>();
		// Stats are keyed by Stat.name, and SetStat and Consume look them up by these keys, so hp
		// and hunger must have distinct names for Add to succeed.
		stats.Add(hp.name, hp);
		stats.Add(hunger.name, hunger);
		hp.ReferedSlider = MainController.Instance.player_frame.hp_slider;
		hunger.ReferedSlider = MainController.Instance.player_frame.food_slider;
		hp.MaxValue = DefaultValues.DefaultHP;
		hp.CurrentValue = DefaultValues.DefaultHP;
		hunger.MaxValue = DefaultValues.DefaultHunger;
		hunger.CurrentValue = DefaultValues.DefaultHunger;
		temp_path = new NavMeshPath();
		StartCoroutine(crt_Hunger());
	}

	void Start() {
		destiny = new DestinationInfo() { position = transform.position };
	}
	#endregion



	#region PROPERTIES
	public bool Fighting {
		get {
			return target_enemy != null;
		}
	}

	public bool PathTargetReached
    {
		get {
			// The path counts as reached when the agent has less than one unit left.
			return agent.remainingDistance < 1;
		}
	}

	/// <summary>
	/// The setter first returns a real held item to the backpack and destroys its in-hand instance.
	/// If the backpack refuses, equipping stops and the old item stays. A fresh instance is then
	/// created from value.ID and parented to the hand, while the default sentinel stays
	/// uninstantiated.
	/// </summary>
	public InteractableObject EquipedItem {
		get {
			return equiped_item;
		}set {
			if (equiped_item != default_equiped_item) {
				if (backpack.Add(equiped_item.ID)){
					Destroy(equiped_item.gameObject); 
					equiped_item.is_selectable = true;
				}else{
					return;
				}
			}

			eqipable_icon.sprite = value.icon;
			equiped_item = value == default_equiped_item ? default_equiped_item : IOCollection.Create(value.ID);
			if (equiped_item == default_equiped_item)
				return;

			equiped_item.transform.SetParent(weapon_handler);
			equiped_item.transform.localPosition = equiped_item.eqipable_info.in_hand_position;
			equiped_item.transform.localEulerAngles = equiped_item.eqipable_info.in_hand_rotation;
			equiped_item.is_selectable = false;
			if (OnEqip != null) OnEqip(equiped_item.ID);

			if (equiped_item.ID == 27 && Social.localUser.authenticated) 
            {
				Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 100, success => 
          { });
			}
			sounds.PlayAction("PickUp");
		}
	}
    #endregion



    #region Stats
    public void MaximizeHP()
    {
        // The stat is restored only when ShowRewAds returns true.
        if (!Ads.instance.ShowRewAds()) return;
        SetStat("hp", DefaultValues.DefaultHP);
    }
    public void MaximizeHunger()
    {
        if (!Ads.instance.ShowRewAds()) return;
        SetStat("hunger", DefaultValues.DefaultHunger);
    }
    public void SetStat(string stat, int value)
	{
		Stats[stat].SetCurrentValue(value);
		UpdateHpPopup();
	}

	public void UpdateHpPopup() {
		MainController.Instance.player_frame.HpIsLow = hp.CurrentValue <= DefaultValues.LowHp;
		MainController.Instance.overlay.low_hp_overlay.gameObject.SetActive(hp.CurrentValue <= DefaultValues.LowHp);
		if (hp.CurrentValue <= DefaultValues.LowHp) {
			// The overlay's alpha grows as hp drops below LowHp; for example, with LowHp at 30, 15
			// hp gives 0.5 and 0 hp gives 1.
			Color color = new Color(1, 1, 1, (DefaultValues.LowHp - hp.CurrentValue) / DefaultValues.LowHp);
			MainController.Instance.overlay.low_hp_overlay.color = color;
		}
	}
    #endregion

	public void UpdateDestination()
    {
		anim.SetBool("Fishing", false);
		StopFight();
		sprite_target.transform.position = destiny.position + Vector3.up;
		target_shown = false;
		HideMarks();
	}

    #region Fighting
    public void StartFight(IDamagable enemy) {
		target_enemy = enemy;
	}

	public void StopFight() {
		target_enemy = null;
	}

	/// <summary>
	/// Being hit by an Enemy makes it the fight target and shows its card.
	/// </summary>
	public void TakeDamage(float damage, IDamagable sender) {
		TakeDamage(damage);
		if (sender is Enemy)
        {
			Enemy e = sender as Enemy;
			StartFight(e);
			MainController.Instance.inter_controller.ShowCard(e, e.Icon, e.Name);
		}
	}

	public void TakeDamage(float damage)
    {
		HiddenDamage(damage);

		// Plays the damage animation only while hp is still above zero.
		if (hp.CurrentValue > 0) anim.SetTrigger("Damaged");
		sounds.TakeDamage();
		MainController.Instance.overlay.Damage();
	}

	void HiddenDamage(float damage)
    {
		hp.CurrentValue -= damage;
		UpdateHpPopup();
		// Death disables this component, so the enabled check lets Death run only once, even if
		// later damage (such as from hunger) keeps arriving.
		if (hp.CurrentValue <= 0 && enabled) Death();

		if (OnDamageTaken != null)
			OnDamageTaken();
	}

	public float GetCurrentHP() {
		return hp.CurrentValue;
	}

	public float GetMaxHP() {
		return hp.MaxValue;
	}

	[ContextMenu("KMP")]
	void Death() {
		SpecialUIController.Instance.Show("lose");
		anim.SetTrigger("Death");
		this.enabled = false;
		sounds.Speed = 0;
		Ads.instance.ShowAds(1);
	}

	/// <summary>
	/// Resets the cooldown, then spends one unit of ammunition from the backpack when the item
	/// needs it; without ammunition it shows a message and skips the attack. The target is copied
	/// into a local, so the hit callback damages the enemy targeted at firing time even if
	/// target_enemy changes before a projectile lands.
	/// </summary>
	void Attack() {
		cd_timer = 0;
		if (equiped_item.eqipable_info.UseConsumes) {
			if (backpack.GetContainer().Contains(equiped_item.eqipable_info.consumable_item)) {
				backpack.Remove(equiped_item.eqipable_info.consumable_item);
			} else {
				MessageQueue.Add(new Message("Out of ammunition", IOCollection.GetInfo(equiped_item.eqipable_info.consumable_item).icon));
				return;
			}
		}
		IDamagable enemy = target_enemy;
		anim.SetTrigger("Attack");
		System.Action action_on_hit = () =>
		{
            enemy.TakeDamage(EquipedItem.eqipable_info.base_value, this);
            MainController.Instance.inter_controller.card.SetValue(enemy, false);
            sounds.PlayAction("Attack");
            if (enemy.GetCurrentHP() <= 0) {

                StopFight();
                if (enemy is Enemy) {
                    MainController.Instance.AddXP((enemy as Enemy).xp);
                    if (Social.localUser.authenticated)
                        Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_2", 100, success =>
                        { });
                    if (OnKill != null)
                        OnKill((enemy as Enemy).ID);
                }
            }
        };
		if (equiped_item.eqipable_info.UseConsumes) {
			sounds.PlayAction("Arrow");
			Projective arrow = IOCollection.Create(equiped_item.eqipable_info.consumable_item).GetComponent<Projective>();
            // The projectile receives the hit callback, so damage, XP and kill events happen when
            // it invokes the callback rather than now.
            arrow.Init(transform.position + Vector3.up, (target_enemy as MonoBehaviour).transform, 15, action_on_hit);
		} else
			action_on_hit();
	}
	#endregion

    private void Update()
    {
        // rotation_delta is the yaw change clamped to ±1. For example, turning +5° gives 1, and
        // the raw difference across 360° (359 to 1 gives −358) gives −1.
        if (transform.eulerAngles.y != rotation_y)
        {
            rotation_delta = Mathf.Clamp(transform.eulerAngles.y - rotation_y, -1, 1);
            rotation_y = transform.eulerAngles.y;
        }
        else {
            rotation_delta = 0;
        }

        if (inactive) return;

       Walk();
       
        CheckMarks();
        
		if (Fighting) {
			Fight();
		}

        
		// Planar speed (|x| + |z|) is normalized by half the configured speed and clamped to 0..1;
		// for example, speed 4 and velocity (1.5, 0, 0.5) give 2 / 2 = 1.
		float speed = Mathf.Clamp((Mathf.Abs(agent.velocity.z) + Mathf.Abs(agent.velocity.x)) / (this.speed*0.5f), 0, 1);
		anim.SetFloat("Forward", speed,.1f, Time.deltaTime);
		anim.SetFloat("Turn", rotation_delta, .1f, Time.deltaTime);

		sounds.Speed = speed;
	}

	public void LookAt(Transform target)
    {
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}

	NavMeshPath temp_path;
	void Walk()
    {
		// The path is recalculated every frame over all areas, and the agent is sent to the path's
		// last corner when there is more than one corner.
		NavMesh.CalculatePath(transform.position, destiny.position, -1, temp_path);
		if (temp_path.corners.Length > 1)
			agent.SetDestination(temp_path.corners[temp_path.corners.Length - 1]);
		else agent.SetDestination(destiny.position);
    }

    void Fight() {
        
        // cd_timer climbs until it passes attack_cd and then stays there; Attack resets it to 0.
        if (cd_timer <= equiped_item.eqipable_info.attack_cd)
        {
            cd_timer += Time.deltaTime;
        }

        float distance = Vector3.Distance(transform.position, (target_enemy as MonoBehaviour).transform.position);
		bool in_range = distance < equiped_item.eqipable_info.effective_range;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation((target_enemy as MonoBehaviour).transform.position- transform.position), .1f);
		// Out of range, the player chases the target's current position; in range, it holds
		// position. The position setter also clears any destination target.
		destiny.position = in_range ? transform.position : (target_enemy as MonoBehaviour).transform.position;
		if (in_range && cd_timer >= equiped_item.eqipable_info.attack_cd) {
			Attack();
		}
	}

    float rotation_y;
    float rotation_delta;
	public class DestinationInfo
    {
		public float distance;
		public bool reached;
		public Action on_reach_action;
		public Transform target;
		Vector3 _position;
		public Vector3 position {
			get {
				return target == null ? _position : target.position;
			}set {
				target = null;
				_position = value;
			}
		}
		public bool HasAction {
			get { return on_reach_action != null; }
		}
		public bool HasTarget {
			get {
				return target != null;
			}
		}
		public void Clear() {
			distance = 0;
			reached = false;
			on_reach_action = null;
			target = null;
		}
		public void Set(Vector3 pos) { Clear(); _position = pos; }
		public void Set(Vector3 pos, float dist, Action on_reach) { Set(pos); distance = dist; on_reach_action = on_reach; }

		public void Set(Transform tr, float dist) { Clear(); target = tr; distance = dist; }
		public void Set(Transform tr, float dist, Action on_reach) { Set(tr, dist); on_reach_action = on_reach; }
	}
	void FixedUpdate() {

		// Runs only while a reach action is pending and has not fired yet.
		if (!destiny.HasAction || destiny.reached) return;
        
        RaycastHit hit;
		bool in_distance = Vector3.Distance(transform.position, destiny.position) < destiny.distance;
        bool target_in_sight = false;
		if (destiny.target != null)
        {
            // The line of sight is cast from one unit up, limited to destiny.distance, and counts
            // only if the first collider hit belongs to the target's own GameObject.
            bool raycasted = Physics.Raycast(transform.position + Vector3.up, destiny.position - transform.position, out hit, destiny.distance);
			target_in_sight = raycasted && destiny.target.gameObject == hit.collider.gameObject;
		}

        // While the flag is set, touching a Water-tagged collider within 0.2 units fires the
        // action early and clears the flag, so this applies once per setting.
        if (brake_action_on_water_collision)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, 0.2f);
            bool is_in_water = false;
            foreach (Collider col in colliders)
            {
                if (col.CompareTag("Water")) {
                    is_in_water = true;
                    break;
                }
            }
            if (is_in_water) {
                destiny.on_reach_action();
                destiny.reached = true;
                destiny.position = transform.position;
                brake_action_on_water_collision = false;
                return;
            }
        }

		if (target_in_sight || in_distance) {
			destiny.on_reach_action();
			destiny.reached = true;
			// After the action fires, the destination is pinned to the player's own position,
			// which stops movement and drops the target.
			destiny.position = transform.position;
		}
	}


	void HideMarks() {
		sprite_target.gameObject.SetActive(false);
		target_shown = false;
	}

	void CheckMarks() {
		// The marker shows only for point destinations. It is hidden once the path is reached, and
		// while walking it spins 3 degrees per frame.
		if (!destiny.HasTarget && target_shown && PathTargetReached) {
			HideMarks();
			return;
		}

		if (!PathTargetReached && !destiny.HasTarget) {
			if (!target_shown) {
				sprite_target.gameObject.SetActive(true);
				target_shown = true;
				sprite_target.sprite = walk_sprt;
				sprite_target.transform.localScale = Vector3.one;
			}
			sprite_target.transform.Rotate(0, 0, 3);
        }
	}

	/// <summary>
	/// The EquipedItem setter returns the held item to the backpack; the sound is played here
	/// because the setter returns before its own sound for the default item.
	/// </summary>
	public void Uneqip() {
		if (equiped_item == default_equiped_item) return;
		EquipedItem = default_equiped_item;
		sounds.PlayAction("PickUp");
	}

	IEnumerator crt_Hunger() {
		// Every 2 seconds, hunger drops by 1, so a hunger of 100 empties in about 200 seconds. At
		// zero or below, each tick deals 2 hp of damage without the damage animation or sound.
		WaitForSeconds wfs = new WaitForSeconds(2);
		while (true) {
			yield return wfs;
			hunger.CurrentValue--;
			MainController.Instance.player_frame.FoodIsLow = hunger.CurrentValue <= DefaultValues.LowFood;
			if (hunger.CurrentValue <= 0) HiddenDamage(2);
		}
	}

	public Dictionary<string, Stat> Stats {
		get { return stats; }
	}

	public void Consume(ConsumableInfo consumable) {
		foreach (Stat s in consumable.consume_stats) {
			// Each consumable stat defines a range, from its CurrentValue to its MaxValue. A
			// random amount in that range is added to the player's stat and clamped to 0..max; for
			// example, 10–20 added to 90 of 100 hp gives 100.
			stats[s.name].CurrentValue = Mathf.Clamp(UnityEngine.Random.Range(s.CurrentValue, s.MaxValue) + stats[s.name].CurrentValue, 0, stats[s.name].MaxValue);
		}
		UpdateHpPopup();
	}

	public void Consume(InteractableObject consumable) {
		Consume(consumable.consumable_info);
		if (OnConsume != null)
			OnConsume(consumable.ID);
	}

	public void StartFishing(Vector3 point) {
		anim.SetBool("ToDefault", false);
		anim.SetTrigger("Fishing"); 
	}

	public float CurrentRange {
		get {
			return EquipedItem.eqipable_info.effective_range;
		}
	}

    public void SetDefaultAnimation() {
        anim.SetBool("ToDefault", true);
    }
}
