using UnityEngine;

/// <summary>
/// Scrolls the material texture horizontally forever; velocidad_escala is not read here.
/// </summary>
public class LoopingWave : MonoBehaviour
{
    private float posicion_actual;

    private Material material;


    //Velocidad de desplazamiento y escalado de la onda
    public float velocidad_offset, velocidad_escala;


    // Use this for initialization
    void Start()
    {
        // Random start in [-5, 5] so several waves using this script do not scroll in step.
        posicion_actual = Random.Range(-5.0f, 5.0f);
        // Accessing .material creates a per-renderer copy, so the offset does not change the
        // shared material.
        material = GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // Offset grows with Time.time and is never wrapped.
        material.SetTextureOffset("_MainTex", new Vector2(posicion_actual + velocidad_offset * Time.time, 0.0f));
    }
}
