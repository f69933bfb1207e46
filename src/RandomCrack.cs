/*
 * Spawns as a randomly sized crack that opens at once and then flickers its back colour. Start
 * scales it to 4 to 7.5, slides the door child out, tints the top sprite, and shakes the camera
 * while replaying the particles. It then cycles the back sprite among red, green and blue forever,
 * never repeating a colour twice in a row. Update destroys it once the player is more than 50
 * units above it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RandomCrack : MonoBehaviour
{
    public Color color_final;
    public SpriteRenderer _render_top, _render_back;
    public Transform puerta;

    public ParticleSystem[] particulas_cerrar;

    private void Abrir()
    {
        // Tweens the door child to a local position two units along this object's up vector over
        // 0.25 s.
        puerta.DOLocalMove(transform.up * 2, 0.25f).SetEase(Ease.OutCirc);
        _render_top.DOColor(color_final, 0.25f);

        Choque();
    }

    private void Choque()
    {
        //cámara
        CameraController.instance.Shake(0.5f);

        //particulas
        foreach(ParticleSystem a in particulas_cerrar)
        {
            // Clear before Play restarts each system from empty, even if it was still emitting.
            a.Clear();
            a.Play();
        }
    }

    private IEnumerator Start()
    {
        transform.localScale = Vector3.one * Random.Range(4f, 7.5f);

        Abrir();

        // Much shorter than a frame, so each wait resumes on the next frame and the colour changes
        // about once per frame.
        float delay = 0.005f;

        int random = Random.Range(0, 3);
        Color color_elegido = random == 0 ? Color.red : random == 1 ? Color.green : Color.blue;
        _render_back.color = color_elegido;
        yield return new WaitForSeconds(delay);

        while (true)
        {
            // Exact equality works because color_elegido only ever holds the Color.red,
            // Color.green or Color.blue constants; each branch picks one of the other two with
            // equal odds.
            if(color_elegido == Color.red)
            {
                random = Random.Range(0, 2);
                if(random == 1)
                {
                    color_elegido = Color.blue;
                }
                else
                {
                    color_elegido = Color.green;
                }
            }
            else if(color_elegido == Color.green)
            {
                random = Random.Range(0, 2);
                if (random == 1)
                {
                    color_elegido = Color.red;
                }
                else
                {
                    color_elegido = Color.blue;
                }
            }
            else
            {
                random = Random.Range(0, 2);
                if (random == 1)
                {
                    color_elegido = Color.green;
                }
                else
                {
                    color_elegido = Color.red;
                }
            }

            _render_back.color = color_elegido;
            yield return new WaitForSeconds(delay);
        }
    }

    private void Update()
    {
        if (Personaje.instance.transform.position.y > transform.position.y + 50)    Destroy(gameObject);
    }
}
