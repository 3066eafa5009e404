/*
 * GenerateLighting runs from the inspector context menu. It builds a six-point bolt by walking
 * down through the sample points in Coords, then places the shine light. ShowLighting, called by
 * the weather scenario, plays Boom, which flashes both line renderers and the light up, then back
 * down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Lighting : MonoBehaviour {
    public LineRenderer objectLighting;
    public LineRenderer auraLighting;
    public Light ShineLight;

    List<Vector3> Coords;

    public void Start() {
    }

    [ContextMenu("GenerateLighting")]
    void GenerateLighting() {
        var path = new Vector3[6];
        path[0] = new Vector3(0, 21, 0);
        float minx = -2, minz = -2, maxx = 2, maxz = 2;
        float y=0.75f;
        for (int i = 1; i < path.Length; i++) {
            // Candidates lie within 0.1 of height y and inside the xz box, which starts at -2 to
            // 2.
            var p = Coords.Where(point => point.y <= y + 0.1f && point.y >= y - 0.1f && point.z >= minz && point.z <= maxz && point.x >= minx && point.x <= maxx).ToList();
            // With no candidate, the point falls back to the origin and neither the box nor y
            // changes, so the next step searches the same level again.
            if (p.Count != 0) {
                path[i] = p[UnityEngine.Random.Range(0, p.Count)];
                // The box recentres on the pick at ±0.45, and y drops by 0.25. A pick of (0.2,
                // 0.75, -0.1) is stored as (1, 3.75, -0.5), and the next box spans x -0.25 to 0.65
                // and z -0.55 to 0.35.
                minx = path[i].x - 0.45f; minz = path[i].z - 0.45f; maxx = path[i].x + 0.45f; maxz = path[i].z + 0.45f;
                y -= 0.25f;
                path[i] = path[i] * 5;
            }
            else path[i] = Vector3.zero;
            Debug.Log(i + " " + path[i] + " " + p.Count);
           
        }
        // The light sits on the third point and faces the origin.
        ShineLight.transform.position = path[2];
        ShineLight.transform.rotation = Quaternion.LookRotation(Vector3.zero-path[2]);

        objectLighting.SetVertexCount(6);
        objectLighting.SetPositions(path);
        // The aura traces only the top, third and last points.
        auraLighting.SetVertexCount(3);
        auraLighting.SetPosition(0, path[0]);
        auraLighting.SetPosition(1, path[2]);
        auraLighting.SetPosition(2, path[5]);
    }

    IEnumerator Boom() {
        // Both colours start at alpha 0, so the bolt begins invisible.
        Color StartColor = new Color32(223, 154, 154, 0);
        Color EndColor = new Color32(0,23, 255, 0);
        ShineLight.gameObject.SetActive(true);
        while (true) {
            // Alpha closes Time.deltaTime * 10 of the gap to 1 each frame, about 17 percent at 60
            // fps. It passes 0.9 after 13 frames and then snaps to full.
            EndColor.a = StartColor.a = Mathf.Lerp(EndColor.a, 1, Time.deltaTime * 10);
            ShineLight.intensity = Mathf.Lerp(ShineLight.intensity, 8, Time.deltaTime * 20);
            objectLighting.SetColors(StartColor, EndColor);
            auraLighting.SetColors(StartColor, EndColor);
            if (EndColor.a >= 0.9f) {
                ShineLight.intensity = 8;
                EndColor.a = StartColor.a = 1;
                objectLighting.SetColors(StartColor, EndColor);
                auraLighting.SetColors(StartColor, EndColor);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        
        while (true) {
            // The fade mirrors the rise and switches the light off once alpha reaches 0.1 or less.
            EndColor.a = StartColor.a = Mathf.Lerp(EndColor.a, 0, Time.deltaTime * 10);
            ShineLight.intensity = Mathf.Lerp(ShineLight.intensity, 0, Time.deltaTime *  20);
            objectLighting.SetColors(StartColor, EndColor);
            auraLighting.SetColors(StartColor, EndColor);
            if (EndColor.a <= 0.1f) {
                EndColor.a = StartColor.a = 0;
                objectLighting.SetColors(StartColor, EndColor);
                auraLighting.SetColors(StartColor, EndColor);
                ShineLight.intensity = 0;
                ShineLight.gameObject.SetActive(false);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void ShowLighting() {
        // Restarting by name cuts off any running flash. The new flash starts from transparent
        // colours but keeps the light's current intensity.
        StopCoroutine("Boom");
        StartCoroutine("Boom");
    }
}
