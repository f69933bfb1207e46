using UnityEngine;

/// <summary>
/// A pair of level nodes: taking one calls the other, taking both completes the pair, and taking a
/// node of another pair in between resets it. When every pair is complete the level's door opens.
/// </summary>
public class MasterTarget : MonoBehaviour
{
    public GameObject target1;
    public GameObject target2;

    Target _target1;
    Target _target2;

    //estado anterior de cada nodo, para notar cuando se toma
    bool tomado1;
    bool tomado2;

    bool completado;

    void Start()
    {
        _target1 = target1.GetComponent<Target>();
        _target2 = target2.GetComponent<Target>();
    }

    void Update()
    {
        if (completado)
        {
            return;
        }

        bool nuevo1 = _target1.activado && !tomado1;
        bool nuevo2 = _target2.activado && !tomado2;
        tomado1 = _target1.activado;
        tomado2 = _target2.activado;

        if (!nuevo1 && !nuevo2)
        {
            return;
        }

        // A node of this pair was just taken: any other pair left half done starts again.
        foreach (MasterTarget otro in FindObjectsOfType<MasterTarget>())
        {
            if (otro != this)
            {
                otro.Reiniciar();
            }
        }

        if (tomado1 && tomado2)
        {
            Completar();
        }
        else if (nuevo1)
        {
            //el otro nodo llama al personaje
            _target2.Activar();
        }
        else
        {
            _target1.Activar();
        }
    }

    //un nodo de otro par fue tomado: si este par estaba a medias, vuelve a empezar
    private void Reiniciar()
    {
        if (completado || (!tomado1 && !tomado2))
        {
            return;
        }
        _target1.Desactivar();
        _target2.Desactivar();
        tomado1 = false;
        tomado2 = false;
    }

    private void Completar()
    {
        completado = true;
        _target1.Desactivar(true);
        _target2.Desactivar(true);

        foreach (MasterTarget master in FindObjectsOfType<MasterTarget>())
        {
            if (!master.completado)
            {
                return;
            }
        }

        // All pairs are complete: the door of the level opens, the one the player came in by.
        PuertaGlobal salida = null;
        foreach (PuertaGlobal puerta in FindObjectsOfType<PuertaGlobal>())
        {
            if (!salida || (ValoresGlobales.instance && puerta.id_puerta == ValoresGlobales.instance.id_puerta))
            {
                salida = puerta;
            }
        }
        if (salida)
        {
            salida.Abrir();
        }
    }
}
