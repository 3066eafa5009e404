/*
 * Pulses the scale between 1.0 and 1.1. IsSinus picks sine or cosine, which shifts the phase by a
 * quarter period, and speed is in radians per second.
 */
using UnityEngine;

public class ConversionButton : MonoBehaviour {

    public bool IsSinus;
    public float speed;
    private Transform mytransform;

    public void Awake() 
    {
        mytransform = transform;
    }

    void Update()
    {
        var cur_size = 1.05f + (IsSinus ? Mathf.Sin(Time.time * speed) : Mathf.Cos(Time.time * speed)) * 0.05f;
        mytransform.localScale = new Vector3(cur_size, cur_size, cur_size);
    }
}
