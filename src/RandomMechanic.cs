/*
 * Cycles through mecanicas_asociadas, showing one at a time and jittering it while the player is
 * outside. On entry it freezes the current one, centres it and enables its collider. On exit it
 * restores that mechanic and restarts the cycle at a random index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomMechanic : MonoBehaviour
{
    public MecanicaGeneral[] mecanicas_asociadas;

    public enum mecanicas
    {
        ninguna,
        rotador,
        negativo,
        traslador,
        trigger
    }
    public mecanicas mecanica_necesaria;

    /// <summary>
    /// Guards against repeated enter or exit events; both coroutines loop only while this is false.
    /// </summary>
    private bool inside;

    private int current_index;

    public bool random_delay;
    public float delay_entre = 1;

    private void Start()
    {
        // Started by name so that StopCoroutine("CambiarMecanica") can stop it.
        StartCoroutine("CambiarMecanica");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player" && !inside)
        {
            inside = true;

            // Only the cycle is stopped; CambiarPos ends itself at its next check, now that inside
            // is true.
            StopCoroutine("CambiarMecanica");
            mecanicas_asociadas[current_index].gameObject.SetActive(true);
            // Undoes the jitter offset so the active mechanic sits centred while the player uses
            // it.
            mecanicas_asociadas[current_index].transform.localPosition = Vector3.zero;
            mecanicas_asociadas[current_index].ActivarCollider();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player" && inside)
        {
            inside = false;

            mecanicas_asociadas[current_index].SetOriginalState();
            StartCoroutine("CambiarMecanica");
        }
    }

    private IEnumerator CambiarPos()
    {
        while(!inside)
        {
            // Re-rolls the offset every 0.1 s within ±0.25 on x and y.
            mecanicas_asociadas[current_index].transform.localPosition = new Vector3(Random.Range(-.25f, .25f), Random.Range(-.25f, .25f), 0);
            yield return new WaitForSeconds(.1f);
        }
    }

    private IEnumerator CambiarMecanica()
    {
        StartCoroutine("CambiarPos");
        // Each restart begins at a random mechanic, then steps forward in order from there.
        current_index = Random.Range(0, mecanicas_asociadas.Length);

        // All are switched off first, so only the one at current_index is shown and none keep a
        // live collider.
        foreach (MecanicaGeneral mecanica in mecanicas_asociadas)
        {
            mecanica.DesactivarCollider();
            mecanica.gameObject.SetActive(false);
        }

        while (!inside)
        {
            mecanicas_asociadas[current_index].gameObject.SetActive(true);

            if (random_delay)
            {
                // With random_delay set, each mechanic shows for between one and three times
                // delay_entre.
                yield return new WaitForSeconds(Random.Range(delay_entre, delay_entre * 3));
            }
            else
            {
                yield return new WaitForSeconds(delay_entre);
            }

            mecanicas_asociadas[current_index].gameObject.SetActive(false);
            current_index++;

            // Wraps to the first entry after the last.
            if (current_index == mecanicas_asociadas.Length)    current_index = 0;
        }
    }
}
