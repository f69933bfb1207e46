using UnityEngine;

/// <summary>
/// A tuft of grass: it sits on a random free spot of one of the block's sides, facing out.
/// </summary>
public class GrassController : MonoBehaviour
{
    //intentos de encontrar un lugar libre antes de rendirse
    private int intentos = 10;
    //separación del borde hacia afuera que debe estar libre
    private float separacion = .25f;
    private float tamanio_chequeo = .2f;

    /// <summary>
    /// Places the grass on the edge of the block where nothing solid sits just outside; false when
    /// no such spot was found.
    /// </summary>
    public bool SetUpGrass(SolidoColor solido)
    {
        Transform bloque = solido.transform;
        BoxCollider2D _collider = solido.GetComponent<BoxCollider2D>();
        Vector2 tamanio = new Vector2(bloque.localScale.x, bloque.localScale.y);
        if (_collider)
        {
            tamanio = new Vector2(_collider.size.x * bloque.localScale.x, _collider.size.y * bloque.localScale.y);
        }
        float medio_ancho = tamanio.x / 2f;
        float medio_alto = tamanio.y / 2f;

        for (int i = 0; i < intentos; i++)
        {
            // Sides: 0 up, 1 right, 2 down, 3 left, in the block's own axes.
            int lado = Random.Range(0, 4);
            Vector3 normal;
            Vector3 tangente;
            float medio_normal;
            float medio_tangente;
            if (lado == 0 || lado == 2)
            {
                normal = lado == 0 ? bloque.up : -bloque.up;
                tangente = bloque.right;
                medio_normal = medio_alto;
                medio_tangente = medio_ancho;
            }
            else
            {
                normal = lado == 1 ? bloque.right : -bloque.right;
                tangente = bloque.up;
                medio_normal = medio_ancho;
                medio_tangente = medio_alto;
            }

            Vector3 posicion = bloque.position + normal * medio_normal + tangente * Random.Range(-medio_tangente, medio_tangente);
            Vector3 afuera = posicion + normal * separacion;
            if (!Physics2D.OverlapBox(afuera, new Vector2(tamanio_chequeo, tamanio_chequeo), bloque.eulerAngles.z, 1 << 8))
            {
                posicion.z = bloque.position.z + .1f;
                transform.position = posicion;
                //mirando hacia afuera del lado elegido
                transform.rotation = Quaternion.Euler(0, 0, bloque.eulerAngles.z - 90f * lado);
                return true;
            }
        }
        return false;
    }
}
