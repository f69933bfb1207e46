using UnityEngine;
using System.Collections;

/// <summary>
/// One per scene: says what kind of scene it is and, once every Start has run, raises OnInicio and
/// brings the player in through the arrival door (or frees it when there is none).
/// </summary>
public class Initializer : MonoBehaviour
{
    public enum type
    {
        menu,
        start,
        overworld,
        level,
        limbo,
        ending,
        Tutorial
    }

    //tipo de escena, ValoresGlobales lo lee en cada carga
    public type current_type;

    //las puertas se suscriben para revisar su estado al comenzar la escena
    public delegate void InicioAction();
    public static event InicioAction OnInicio;

    IEnumerator Start()
    {
        // One frame is waited so every Start of the scene has run (each door makes its
        // AudioSource there) and the save was already checked on sceneLoaded.
        yield return null;

        //la referencia es estática y puede venir de la escena anterior
        PuertaGlobal.puerta_para_salir = null;

        //en limbo se sale por la puerta del último mundo terminado
        if (current_type == type.limbo)
        {
            PuertaGlobal.puerta_para_salir = PuertaUltimoMundo();
        }

        //avisar a las puertas que ya estamos en la escena nueva
        if (OnInicio != null)
        {
            OnInicio();
        }

        ComenzarEscena();
    }

    //pone en marcha la escena: la puerta de llegada hace salir al personaje, o se lo deja moverse
    private void ComenzarEscena()
    {
        PuertaGlobal puerta_llegada = null;

        if (ValoresGlobales.instance)
        {
            if (current_type == type.overworld)
            {
                // CheckearStatus stored the exit door when the game was already started; a first
                // visit (id_puerta -1) comes out of the start door.
                puerta_llegada = PuertaGlobal.puerta_para_salir;
                if (!puerta_llegada && ValoresGlobales.instance.id_puerta == -1)
                {
                    puerta_llegada = BuscarPuerta(-1);
                }
            }
            else if (current_type == type.level)
            {
                //la puerta del mundo que trajo hasta aquí
                puerta_llegada = BuscarPuerta(ValoresGlobales.instance.id_puerta);
            }
            else if (current_type == type.limbo)
            {
                puerta_llegada = PuertaGlobal.puerta_para_salir;

                //partida nueva: ningún mundo terminado, hay que abrir el primero
                if (!puerta_llegada && GameObject.Find("Puerta0"))
                {
                    GameObject.Find("Puerta0").GetComponent<PuertaGlobal>().Abrir();
                }
            }
        }

        if (!Personaje.instance)
        {
            return;
        }

        if (puerta_llegada)
        {
            //el personaje aparece en la puerta, que lo deja moverse al terminar de salir
            Vector3 posicion = puerta_llegada.transform.position;
            posicion.z = Personaje.instance.transform.position.z;
            Personaje.instance.transform.position = posicion;
            if (Controlador.instance)
            {
                Controlador.instance.respawn_pos = posicion;
            }
            if (CameraController.instance)
            {
                CameraController.instance.Centrar();
            }
            puerta_llegada.Salir();
        }
        else
        {
            Personaje.instance.PuedeMoverse();
        }
    }

    //la puerta del mundo terminado más alto (Puerta + i), null si no hay ninguno
    private PuertaGlobal PuertaUltimoMundo()
    {
        if (!ValoresGlobales.instance || ValoresGlobales.instance.global_estado == null)
        {
            return null;
        }
        for (int i = ValoresGlobales.instance.global_estado.Length - 1; i >= 0; i--)
        {
            if (ValoresGlobales.instance.global_estado[i] == 1)
            {
                GameObject puerta = GameObject.Find("Puerta" + i);
                return puerta ? puerta.GetComponent<PuertaGlobal>() : null;
            }
        }
        return null;
    }

    private PuertaGlobal BuscarPuerta(int id)
    {
        foreach (PuertaGlobal puerta in FindObjectsOfType<PuertaGlobal>())
        {
            if (puerta.id_puerta == id)
            {
                return puerta;
            }
        }
        return null;
    }
}
