/*
 * Per-scene controller that publishes itself as a static instance. In Awake it spawns the detail
 * particles, creates the indicator controller if there is none, saves global values and caches the
 * main camera. In Start it refreshes moved objects in overworld scenes or gives MasterTarget pairs
 * shared sprites in level scenes. HighlightThis draws a magenta square outline on the given object
 * and fades it out half a second after the last call.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Controlador : MonoBehaviour
{
    public int audio_index = -1;

    public Color current_background_color;
    /*
    Este script se ocupa de setear correctamente todas las variables de cada objeto relevante del juego, estas se asignan debido
    a que el asignamiento en inspector es dificil de asignar para todos los objetos
    */

    Transform indicadores;
    float[] values_indicadores;

    [HideInInspector]
    public Personaje.tipo_movimiento orientacion_respawn;
    
    public static Controlador instance;
    public Vector3 global_offset;
    public Vector3 respawn_pos;

    //Botones relacionados a los input en la plataforma movil
    Button right;
    Button left;
    Button up;
    Button down;

    Text text_tips;

    //Se usa para saber si pasar a la escena siguiente o no
    public bool to_next_level;

    public delegate void RestartAction();
    public static event RestartAction OnRestart;

    public BloqueNegativo nega_activado;

    public Sprite[] shapes;

    public bool on_pause;

    public float color_fondo_init=0.9f;

    public Camera main_camera;

    public float ortho_size_global=18;
    public float ortho_size_inicial=18;

    LineRenderer highlight_line;

    void Awake()
    {
        // No duplicate check here, unlike the other singletons, so the last Awake to run owns
        // instance.
        instance=this;

        GameObject mecanicas_particulas = Instantiate(Resources.Load("Prefabs/Detalles/Particulas", typeof(GameObject))) as GameObject;
        mecanicas_particulas.name = "ParticulasMecanicasDetalle";

        


        // Created only when no ControlIndicadores exists; that class also destroys any duplicates
        // itself.
        if (!FindObjectOfType<ControlIndicadores>())
        {
            GameObject ind = Resources.Load("Prefabs/Personaje/ControlIndicadores", typeof(GameObject)) as GameObject;
            GameObject nuevo_control = Instantiate(ind);
            nuevo_control.name = "ControlIndicadores";
        }

        if (ValoresGlobales.instance)
        {
            ValoresGlobales.instance.Save();
        }

        

        main_camera = Camera.main;
    }

    public void Start()
    {
        
        if (ValoresGlobales.instance)
        {
            if (ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
            {
                ValoresGlobales.instance.UpdateObjetosTrasladados();
            }


            else if (ValoresGlobales.instance.current_scene_type == Initializer.type.level)
            {
                //SE USA PARA QUE CADA TARGET EN LA FASE POSEA EL MISMO SPRITE
                int current_sprite = Random.Range(0,shapes.Length);
                // The sprite index starts at a random value and advances once per MasterTarget,
                // wrapping to 0. With 4 shapes and a start of 3, the masters get sprites 3, 0, 1
                // and so on. Both targets of one master and their first two children share the
                // same sprite.
                MasterTarget[] masters = FindObjectsOfType<MasterTarget>();
                foreach (MasterTarget a in masters)
                {
                    a.target1.GetComponent<SpriteRenderer>().sprite=shapes[current_sprite];
                    a.target1.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = shapes[current_sprite];
                    a.target1.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = shapes[current_sprite];

                    a.target2.GetComponent<SpriteRenderer>().sprite = shapes[current_sprite];
                    a.target2.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = shapes[current_sprite];
                    a.target2.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = shapes[current_sprite];
                    current_sprite++;
                    if (current_sprite==shapes.Length)
                    {
                        current_sprite = 0;
                    }

                }
                               
            }
        }
    }

    void StartGame()
    {
        Personaje.instance.puede_moverse=true;
    }

    void CancelHighlight()
    {
        if (highlight_line)
        {
            highlight_line.material.DOFade(0, 0.25f);
        }
    }

    public void HighlightThis(GameObject obj)
    {
        // Each call pushes CancelHighlight another 0.5 s back, so the outline stays while the
        // object keeps being highlighted.
        CancelInvoke("CancelHighlight");
        Invoke("CancelHighlight", 0.5f);
        // The line object is built once and reused, reparented to each new object.
        if (!highlight_line)
        {
            GameObject objeto;
            objeto = new GameObject("HighlighLine");
            highlight_line = objeto.AddComponent<LineRenderer>();
            highlight_line.material = Resources.Load("Materials/BlackSprite", typeof(Material)) as Material;
            highlight_line.material.color = Color.magenta;
            highlight_line.widthMultiplier=0.1f;

            highlight_line.loop=true;
            highlight_line.positionCount=4;
            // In local space, with loop set, the four corners at ±0.5 form a closed unit square
            // that scales with its parent.
            highlight_line.useWorldSpace=false;
            Vector3[] control_points = new Vector3[4];
            control_points[0] = new Vector3(0.5f, 0.5f, -1);
            control_points[1] = new Vector3(-0.5f, 0.5f, -1);
            control_points[2] = new Vector3(-0.5f, -0.5f, -1);
            control_points[3] = new Vector3(0.5f, -0.5f, -1);

            highlight_line.SetPositions(control_points);


        }
        
        highlight_line.transform.parent = obj.transform;
        highlight_line.transform.localScale = new Vector3(1,1,1);
        // Vector3.zero - Vector3.forward is (0, 0, -1).
        highlight_line.transform.localPosition = Vector3.zero- Vector3.forward;
        highlight_line.material.DOFade(1, 0.25f);
    }
}
