/*
 * Fades a UI text in while the player is inside this trigger and fades it out after they leave.
 * Once the text has fully appeared, later entries no longer show it again.
 */
using UnityEngine;
using DG.Tweening;

public class TriggerTexto : MonoBehaviour
{
    public UnityEngine.UI.Text texto;

    private bool mostrar;

    /// <summary>
    /// Set once the text reaches full alpha. From then on, OnTriggerEnter2D ignores the player.
    /// </summary>
    private bool puede_destruir;


    void Start()
    {
        // The sprite is hidden so that only the trigger area has any effect.
        GetComponent<SpriteRenderer>().enabled = false;
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if(!puede_destruir && col.tag == "Player")
        {
            mostrar = true;
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag == "Player")
        {
            mostrar = false;
        }
    }
    void Update()
    {

       if(mostrar == true)
        {
            if(texto.color.a < 1f)
            {
                // Alpha changes by deltaTime each frame, so a full fade takes about one second.
                texto.color += new Color(0,0,0,1) * Time.deltaTime;
            }else
            {
                puede_destruir = true;
            }
        }else
        {
            if(texto.color.a > 0)
            {
               texto.color -= new Color(0,0,0,1) * Time.deltaTime; 
            }
        }

    }
}
