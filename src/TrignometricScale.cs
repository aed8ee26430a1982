using UnityEngine;

public class TrignometricScale : MonoBehaviour
{
    public float amplitude = 0.1f;
    public float frequency = 4f;

    private Vector3 startScale;

    private void Awake()
    {
        startScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // Pulses around the starting scale while enabled.
        transform.localScale = startScale * (1 + amplitude * Mathf.Sin(Time.time * frequency));
    }
}
