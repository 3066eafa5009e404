/*
 * Gives every child renderer outline-shader copies of its materials and pulses the outline width
 * over time. Draw stores the original shared materials, installs the copies and enables the pulse
 * in Update. OnDisable puts the stored originals back. UpdateColor rebuilds copies from the
 * renderers' current materials with my_color, using the shader Draw loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighlightScript : MonoBehaviour {

    public Color my_color = Color.yellow;
    [Range(1, 20)]
    public float min_value = 5f;
    [Range(1,20)]
    public float max_value = 9f;
    public float anti_speed = 500;
    float target_time = 1;
    [ContextMenu("Draw")]
    public void Draw() {
        if (_highlight == null) {
            // Loaded once and shared by all instances through the static field.
            _highlight = Resources.Load<Shader>("Shaders/Outlined_Diffuse_Bumped");
        }
        base_material = new Dictionary<Renderer, Material[]>();
        new_materials_and_scale = new List<KeyValuePair<Material, float>>();

        Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends) {

            // Original arrays are kept per renderer so OnDisable can restore them.
            base_material.Add(r, r.sharedMaterials);

            List<Material> materials = new List<Material>();
            for (int i = 0; i < r.sharedMaterials.Length; i++) {
                Material temp_material = new Material(r.sharedMaterials[i]);
                temp_material.shader = _highlight;
                temp_material.name = "Highlight";
                temp_material.SetColor("_OutlineColor", my_color);
                // Widths are stored in thousandths, so min_value 5 gives an outline of 0.005.
                temp_material.SetFloat("_Outline", min_value / 1000);
                // Each material's width factor is the renderer's smallest world-scale axis; a
                // lossy scale of (2,3,4) multiplies the width by 2.
                new_materials_and_scale.Add(new KeyValuePair<Material, float>(temp_material, Mathf.Min(r.transform.lossyScale.x, r.transform.lossyScale.y, r.transform.lossyScale.z)));
                materials.Add(temp_material);
            }
            r.sharedMaterials = materials.ToArray();
        }
        started = true;
    }
    [ContextMenu("Update color")]
    public void UpdateColor() {
        new_materials_and_scale = new List<KeyValuePair<Material, float>>();
        Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends) {

            List<Material> materials = new List<Material>();
            for (int i = 0; i < r.sharedMaterials.Length; i++) {
                Material temp_material = new Material(r.sharedMaterials[i]);
                temp_material.shader = _highlight;
                temp_material.name = "Highlight";
                temp_material.SetColor("_OutlineColor", my_color);
                temp_material.SetFloat("_Outline", min_value / 1000);
                new_materials_and_scale.Add(new KeyValuePair<Material, float>(temp_material, Mathf.Min(r.transform.lossyScale.x, r.transform.lossyScale.y, r.transform.lossyScale.z)));
                materials.Add(temp_material);
            }
            r.sharedMaterials = materials.ToArray();
        }
    }
    public void OnDisable() {
        // Nothing to restore if Draw has never run.
        if (base_material == null) return;
        Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends) {
            // Looks up each current child renderer in the dictionary Draw filled.
            r.sharedMaterials = base_material[r];
        }
    }

    static Shader _highlight;

    Dictionary<Renderer, Material[]> base_material;
    List<KeyValuePair<Material, float>> new_materials_and_scale;

    float timer;

    bool started;
    private void Update() {
        if (!started) return;
        // With min 5, max 9 and anti_speed 500, the value swings between 0.005 and 0.009, and each
        // sweep takes 2 seconds (0.004 × 500).
        float value = Mathf.PingPong(Time.time / anti_speed, (max_value - min_value) / 1000) + min_value / 1000;
        foreach (var m in new_materials_and_scale) {
            m.Key.SetFloat("_Outline", value * m.Value);
        }
    }
}
