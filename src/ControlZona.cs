using UnityEngine;
using System.Collections;

/// <summary>
/// Parent of a group of overworld doors: once every one of its doors is completed, it opens its
/// zone once (CondicionEspecialZona) and zonas_estado keeps it open on later loads.
/// </summary>
public class ControlZona : MonoBehaviour
{
    //índice de esta zona en ValoresGlobales.zonas_estado
    public int id_zona;

    //lo que se abre al completar la zona
    public CondicionEspecialZona condicion;

    //mientras se muestra la apertura de la zona
    [HideInInspector]
    public bool showing_opened_zone;

    void Awake()
    {
        if (!condicion)
        {
            condicion = GetComponent<CondicionEspecialZona>();
        }
    }

    void Start()
    {
        //una zona ya abierta se deja abierta sin animación
        if (EstadoValido() && ValoresGlobales.instance.zonas_estado[id_zona] == 1 && condicion)
        {
            condicion.SetThis();
        }
    }

    private bool EstadoValido()
    {
        return ValoresGlobales.instance && ValoresGlobales.instance.current_scene_type == Initializer.type.overworld &&
            ValoresGlobales.instance.zonas_estado != null && id_zona >= 0 && id_zona < ValoresGlobales.instance.zonas_estado.Length;
    }

    /// <summary>
    /// Called by a door of the zone when the player comes out of it. If the zone was still closed
    /// and all its doors are completed, it starts opening and returns true; showing_opened_zone
    /// stays true until the opening is over.
    /// </summary>
    public bool VerificarSiAbrir()
    {
        if (!EstadoValido() || ValoresGlobales.instance.zonas_estado[id_zona] == 1)
        {
            return false;
        }

        int[] puertas_estado = ValoresGlobales.instance.puertas_estado;
        bool hay_puertas = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            PuertaGlobal puerta = transform.GetChild(i).GetComponent<PuertaGlobal>();
            if (puerta && puerta.id_puerta != -1)
            {
                hay_puertas = true;
                if (puertas_estado == null || puerta.id_puerta >= puertas_estado.Length || puertas_estado[puerta.id_puerta] != 1)
                {
                    return false;
                }
            }
        }
        if (!hay_puertas)
        {
            return false;
        }

        ValoresGlobales.instance.zonas_estado[id_zona] = 1;
        showing_opened_zone = true;
        StartCoroutine("AbrirZona");
        return true;
    }

    IEnumerator AbrirZona()
    {
        if (condicion)
        {
            condicion.OpenThis();
            // One frame lets the opening start before waiting for it to end.
            yield return null;
            while (condicion.opening_this)
            {
                yield return null;
            }
        }
        showing_opened_zone = false;
    }
}
