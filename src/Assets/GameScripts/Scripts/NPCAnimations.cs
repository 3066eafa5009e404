/*
 * Handles animation events for an enemy model. Attack passes the hit to the parent Enemy.
 * AttackEnded blends the animator's AttackType to a neighbouring attack index over swap_time
 * frames, then plays either the roar clip or the attack clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCAnimations : MonoBehaviour {

    public AudioClip attack_clip;
    public AudioClip roar_clip;
    public AudioSource source;

    public int attack_types;
    public int idle_types;
    public int roar_state;

    Enemy enemy_script;
    Animator anim;
    // Use this for initialization
    void Start () {
        enemy_script = GetComponentInParent<Enemy>();
        anim = GetComponent<Animator>();
    }

    public void Attack() {
        enemy_script.Attack();
    }
	public void AttackEnded() {
        StartCoroutine(crt_SwapAttack());
    }
    public void IdleEnded() {
    }
    float current_at;
    float target_at;
    public float swap_time = 10;
    IEnumerator crt_SwapAttack() {
        // Rounds and clamps the current index so the blend starts from a whole attack slot.
        current_at = Mathf.Clamp(Mathf.Round(current_at), 0, attack_types - 1);
        // At the lowest index the blend steps up, at the highest it steps down, and otherwise it
        // picks a random direction. With attack_types 3 and current 0, the target is 1.
        float sign = current_at <= 0 ? 1 : current_at >= (attack_types - 1) ? -1 : Random.value > .5f ? 1 : -1;
        target_at = Mathf.Clamp(current_at + sign, 0, attack_types - 1);
        // With swap_time 10, AttackType moves 0.1 per frame over ten frames.
        float step = (target_at - current_at) / swap_time;

        for (int i = 0; i < swap_time; i++) {
            current_at += step;
            anim.SetFloat("AttackType", current_at);
            yield return null;
        }
        anim.SetFloat("AttackType", target_at);
        current_at = target_at;


        if(source != null) {
            // The roar clip plays when the blend lands on roar_state; any other index plays the
            // attack clip.
            source.clip = current_at == roar_state ? roar_clip : attack_clip;
            source.Play();
        }
    }
}
