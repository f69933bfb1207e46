using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The lines of a limbo door's zone: shows them complete, draws them, hides them, and counts the
/// ones still being drawn.
/// </summary>
public class LimboDoorZone : MonoBehaviour
{
    //las líneas de la zona; sin asignar se usan las que cuelgan de la puerta
    public DrawLineController[] lineas;

    //mientras las líneas se dibujan al abrir la zona
    [HideInInspector]
    public bool abriendo;

    //cuantas líneas se están dibujando o borrando ahora
    [HideInInspector]
    public int cantidad_de_lineas_mostrando;

    void Awake()
    {
        if (lineas == null || lineas.Length == 0)
        {
            List<DrawLineController> encontradas = new List<DrawLineController>();
            BuscarLineas(transform, encontradas);
            lineas = encontradas.ToArray();
        }
        // Each line reports to this zone while it draws.
        foreach (DrawLineController linea in lineas)
        {
            if (linea)
            {
                linea._limboZone = this;
            }
        }
    }

    private void BuscarLineas(Transform padre, List<DrawLineController> encontradas)
    {
        for (int i = 0; i < padre.childCount; i++)
        {
            Transform hijo = padre.GetChild(i);
            if (hijo.GetComponent<DrawLineController>())
            {
                encontradas.Add(hijo.GetComponent<DrawLineController>());
            }
            BuscarLineas(hijo, encontradas);
        }
    }

    public void AumentarLineaMostrando()
    {
        cantidad_de_lineas_mostrando++;
    }

    public void DisminuirLineaMostrando()
    {
        cantidad_de_lineas_mostrando--;
        if (cantidad_de_lineas_mostrando < 0)
        {
            cantidad_de_lineas_mostrando = 0;
        }
    }

    //la zona queda abierta de golpe, con las líneas completas
    public void AbrirZonaDiscrete()
    {
        foreach (DrawLineController linea in lineas)
        {
            if (linea)
            {
                linea.MostrarLineaCompleta();
            }
        }
    }

    /// <summary>
    /// Opens the zone drawing its lines; abriendo stays true until the last one is finished. With
    /// con_destellos each line ends with a wave at its last point.
    /// </summary>
    public void AbrirZonaLimbo(bool con_destellos)
    {
        abriendo = true;
        StartCoroutine("AbrirZonaLimboCoroutine", con_destellos);
    }

    IEnumerator AbrirZonaLimboCoroutine(bool con_destellos)
    {
        DibujarLineas();
        // The count goes up as each line starts, in the same frame, so a frame is waited first.
        yield return null;
        while (cantidad_de_lineas_mostrando > 0)
        {
            yield return null;
        }
        if (con_destellos)
        {
            GameObject onda = Resources.Load("Prefabs/Onda", typeof(GameObject)) as GameObject;
            foreach (DrawLineController linea in lineas)
            {
                if (linea && onda && linea.transform.childCount > 0 && linea.transform.GetChild(0).childCount > 0)
                {
                    Transform ultimo = linea.transform.GetChild(0).GetChild(linea.transform.GetChild(0).childCount - 1);
                    GameObject nueva_onda = Instantiate(onda, ultimo.position, ultimo.rotation);
                    nueva_onda.GetComponent<OndaController>().EjecutarOnda(ultimo.position, ultimo.localScale, ultimo.localScale * 4f, 1f, Color.white);
                }
            }
        }
        abriendo = false;
    }

    //true dibuja las líneas de la zona, false las oculta de golpe
    public void MostrarLineasZona(bool mostrar)
    {
        if (mostrar)
        {
            DibujarLineas();
        }
        else
        {
            foreach (DrawLineController linea in lineas)
            {
                if (linea)
                {
                    linea.StopAllCoroutines();
                    linea.GetComponent<LineRenderer>().positionCount = 0;
                }
            }
            cantidad_de_lineas_mostrando = 0;
        }
    }

    private void DibujarLineas()
    {
        foreach (DrawLineController linea in lineas)
        {
            if (linea)
            {
                linea.StartCoroutine("MostrarIndicadorCompleto");
            }
        }
    }
}
