// Stands in for Lux Water's SetToGerstnerHeight script: it holds an object on the water, here flat, circling it if asked.
using UnityEngine;

public class LuxWater_SetToGerstnerHeight : MonoBehaviour
{
    public Material WaterMaterial;
    public Transform[] ManagedWaterProjectors;
    public Vector3 Damping;
    public float TimeOffset;
    public bool AddCircleAnim;
    public float Radius;
    public float Speed;
    private Vector3 start;

    private void Start() => start = transform.position;

    private void Update()
    {
        // Flat water has no wave height to follow; the circle animation turns the object around where it started.
        if (!AddCircleAnim) return;
        float a = (Time.time + TimeOffset) * Speed;
        transform.position = start + new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a)) * Radius;
    }
}
