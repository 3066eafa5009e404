/*
 * Ties an enemy's updates and removal to whether this renderer is on screen. When block_invisible
 * is set, leaving view pauses the enemy, and a dead enemy's whole object is destroyed once it
 * leaves view. Becoming visible resumes the enemy whether or not block_invisible is set.
 */
using UnityEngine;

public class NPCDestructor : MonoBehaviour {

    Enemy enemy_script;
    public bool block_invisible = true;
    // Use this for initialization
    void Start() {
        enemy_script = GetComponentInParent<Enemy>();
        if (block_invisible) {
            // Takes the renderer's current on-screen state at start, so enemies that spawn off
            // screen begin paused.
            enemy_script.Visible = GetComponent<Renderer>().isVisible;
        }
    }

    private void OnBecameInvisible() {
        if (block_invisible) {
            enemy_script.Visible = false;
        }
        if (enemy_script.Dead) Destroy(enemy_script.gameObject);
        
    }
    private void OnBecameVisible() {
        enemy_script.Visible = true;
    }
}
