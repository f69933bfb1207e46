/*
 * Holds sprite arrays by piece type and set, and on Awake forces the parent's Z to -2.1 while
 * keeping its X and Y.
 */
using UnityEngine;

public class ContenedorSpritesSections : MonoBehaviour
{
    public Sprite[] recto_s1,recto_s2,recto_s3,recto_s4;

    public Sprite[] esquina_s1,esquina_s2,esquina_s3,esquina_s4;

    public Sprite[] tres_s1,tres_s2,tres_s3,tres_s4;

    public Sprite[] final_s1,final_s2, final_s3, final_s4;
    float shapes_z_pos=-2.1f;
    private void Awake()
    {
        //Me aseguro de que el contenedore quede en -2.1
        transform.parent.position = new Vector3(transform.parent.position.x, transform.parent.position.y, shapes_z_pos);
    }
}
