using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads the three save files once, at Start. This fills each slot's progress and collectible count
/// and sets the flags that decide whether New Game asks for confirmation. Files written or deleted
/// afterwards are not read again here.
/// </summary>
public class MenuSlotsController : MonoBehaviour
{
    // Reference del menu para mostrar confirmacion de new game mandando idiomas etc...
    public Menu menu;

    // Url de guardado
    const string URL_SAVE_DATA_1 = "/EtherealSavedData.dat";
    const string URL_SAVE_DATA_2 = "/EtherealSavedData2.dat";
    const string URL_SAVE_DATA_3 = "/EtherealSavedData3.dat";


    // Referencias a obj del editor
    // S1
    public Text label1;
    public GameObject button_continue_1;
    public GameObject button_new_1;
    public Text porcentaje1;
    public Text secretos1;
    // S2
    public Text label2;
    public GameObject button_continue_2;
    public GameObject button_new_2;
    public Text porcentaje2;
    public Text secretos2;
    // S3
    public Text label3;
    public GameObject button_continue_3;
    public GameObject button_new_3;
    public Text porcentaje3;
    public Text secretos3;


    // Flags de verificacion de data existente en los slots mientras esperamos que el jugador
    // presione el boton
    // Si sobreescribe
    bool data_exists_0 = false;
    bool data_exists_1 = false;
    bool data_exists_2 = false;

    void Start()
    {
        MostrarOpciones();
    }

    public void ActualizarIdioma()
    {
        string label_slot = LocalizedText.instance.slot[ValoresGlobales.instance.idioma_actual];

        label1.text = label_slot + " 1";
        label2.text = label_slot + " 2";
        label3.text = label_slot + " 3";
    }

    /// <summary>
    /// The slot goes to PlayerPrefs right away, before any confirmation, so cancelling still leaves
    /// this slot focused next time. A slot with valid data asks first. An empty or rejected slot,
    /// or any index outside 0 to 2, starts fresh at once, which deletes that slot's data.
    /// </summary>
    public void NuevaPartida(int index)
    {
        // Seteo misma logica que para continuar, pero despues si no hay data,
        // directamente cargo el nivel
        ValoresGlobales.instance.current_save_slot = index;
        PlayerPrefs.SetInt("LastSaveSlot", index);
        PlayerPrefs.Save();

        if((index == 0 && data_exists_0) || (index == 1 && data_exists_1) || (index == 2 && data_exists_2))
        {
            menu.MostrarNewGame();
        }
        else
        {
            menu.CargarProximoNivel(true);
        }
    }

    /// <summary>
    /// The slot is not checked here. The continue button is activated in MostrarOpciones only for a
    /// slot whose data passed the version check.
    /// </summary>
    public void Continuar(int index)
    {
        ValoresGlobales.instance.current_save_slot = index;
        PlayerPrefs.SetInt("LastSaveSlot", index);
        PlayerPrefs.Save();

        menu.CargarProximoNivel(false);
    }

    /// <summary>
    /// Slots 2 and 3 repeat the slot 1 block with their own fields and flags, so a change to one
    /// block has to be made in all three. Each path constant starts with "/" because it is appended
    /// directly to persistentDataPath.
    /// </summary>
    void MostrarOpciones()
    {
        // Mostrar data en cada opcion
        // O todos los valores en 0

        // Slot 1
        if (File.Exists(Application.persistentDataPath + URL_SAVE_DATA_1))
        {
            BinaryFormatter binFormatter;
            FileStream fStream;


            binFormatter = new BinaryFormatter();
            binFormatter.Binder = new ValoresGlobales.SavedDataBinder();
            //abro la ruta que le digo que es Application.persistentDataPath, osea a donde sea que u unity quiera guardar
            //y obtengo el file, que es lo que previamente guarde con Save
            //FileMode indica el tipo de File a abrir. Open sirve para cuando haya que leerlo, osea LOAD
            fStream = File.Open(Application.persistentDataPath + URL_SAVE_DATA_1, FileMode.Open);
            GameSavedData gameSavedData = null;
            // Only SerializationException is caught. A file holding another type gives null
            // through "as", and below that is treated the same as a failed read.
            try
            {
                gameSavedData = binFormatter.Deserialize(fStream) as GameSavedData;
            }
            catch (SerializationException)
            {
                // A damaged file, or one holding other types than a save's, shows the slot as empty.
            }
            fStream.Close();

            // The save's version and revision joined with a dot must match GetVersion() exactly;
            // for example, version 1 and revision 2 give "1.2". Any mismatch shows the slot as
            // empty and lets New Game overwrite it without asking.
            if (gameSavedData != null && gameSavedData.version + "." + gameSavedData.revision == ValoresGlobales.instance.GetVersion())
            {

                data_exists_0 = true;
                //los datos son validos

                button_continue_1.SetActive(true);

                //con los ultimos datos del guardado, calculo cuantos porciento tenes en el juego

                //aca calculamos el primer numero que es porcentaje de niveles iniciales
                float new_porcentito = 0;

                for (int i = 0; i < gameSavedData.global_estado.Length; i++) //cuenta cuanto hay en el array de estado globales
                {
                    new_porcentito += gameSavedData.global_estado[i];
                }

                //inicializa el porciento adicional
                float new_porcentito2 = 0;

                // puertas_estado may be null and then adds nothing. global_estado and
                // coleccionables_estado are read without that check.
                if (gameSavedData.puertas_estado != null)
                    {
                        for (int i = 0; i < gameSavedData.puertas_estado.Length; i++)
                        {
                            new_porcentito2 += gameSavedData.puertas_estado[i];
                        }
                    }


                // Progress is the global_estado sum plus the puertas_estado sum divided by 6,
                // scaled by 90/4 = 22.5 and rounded up. Sums of 2 and 3 give 2 + 0.5 = 2.5, and
                // 2.5 × 22.5 = 56.25, shown as 57%. A global sum of 4 alone gives 90%.
                new_porcentito += new_porcentito2 / 6;


                int porcentaje_1 = Mathf.CeilToInt(new_porcentito * 90 / 4);


                porcentaje1.text = porcentaje_1 + "%";


                // The collectible total is shown over a fixed 8, whatever the array's length.
                int numero_coleccionables = 0;


                //cuento la cantidad de coleccionables para mostrarla en el menu
                for (int j = 0; j < gameSavedData.coleccionables_estado.Length; j++)
                {
                    numero_coleccionables += gameSavedData.coleccionables_estado[j];
                }


                //termino el texto
                secretos1.text = numero_coleccionables + "/8";


            }
            else
            {
                data_exists_0 = false;
                // New Game takes the continue button's place, since this script activates the
                // continue button only for valid data.
                button_new_1.transform.position = button_continue_1.transform.position;
                //0%
                porcentaje1.text = 0 + "%";
                secretos1.text = 0 + "/8";
            }
        }
        else
        {
            // A missing file is shown the same way as an unreadable or outdated one.
            data_exists_0 = false;
            button_new_1.transform.position = button_continue_1.transform.position;
            //0%
            porcentaje1.text = 0 + "%";
            secretos1.text = 0 + "/8";
        }
        //Slot 2
        if (File.Exists(Application.persistentDataPath + URL_SAVE_DATA_2))
        {
            BinaryFormatter binFormatter;
            FileStream fStream;


            binFormatter = new BinaryFormatter();
            binFormatter.Binder = new ValoresGlobales.SavedDataBinder();
            //abro la ruta que le digo que es Application.persistentDataPath, osea a donde sea que u unity quiera guardar
            //y obtengo el file, que es lo que previamente guarde con Save
            //FileMode indica el tipo de File a abrir. Open sirve para cuando haya que leerlo, osea LOAD
            fStream = File.Open(Application.persistentDataPath + URL_SAVE_DATA_2, FileMode.Open);
            GameSavedData gameSavedData = null;
            try
            {
                gameSavedData = binFormatter.Deserialize(fStream) as GameSavedData;
            }
            catch (SerializationException)
            {
                // A damaged file, or one holding other types than a save's, shows the slot as empty.
            }
            fStream.Close();

            if (gameSavedData != null && gameSavedData.version + "." + gameSavedData.revision == ValoresGlobales.instance.GetVersion())
            {

                data_exists_1 = true;

                //los datos son validos

                button_continue_2.SetActive(true);

                //con los ultimos datos del guardado, calculo cuantos porciento tenes en el juego

                //aca calculamos el primer numero que es porcentaje de niveles iniciales
                float new_porcentito = 0;

                for (int i = 0; i < gameSavedData.global_estado.Length; i++) //cuenta cuanto hay en el array de estado globales
                {
                    new_porcentito += gameSavedData.global_estado[i];
                }

                //inicializa el porciento adicional
                float new_porcentito2 = 0;

                if (gameSavedData.puertas_estado != null)
                {
                    for (int i = 0; i < gameSavedData.puertas_estado.Length; i++)
                    {
                        new_porcentito2 += gameSavedData.puertas_estado[i];
                    }
                }


                new_porcentito += new_porcentito2 / 6;


                int porcentaje_2 = Mathf.CeilToInt(new_porcentito * 90 / 4);


                porcentaje2.text = porcentaje_2 + "%";


                int numero_coleccionables = 0;


                //cuento la cantidad de coleccionables para mostrarla en el menu
                for (int j = 0; j < gameSavedData.coleccionables_estado.Length; j++)
                {
                    numero_coleccionables += gameSavedData.coleccionables_estado[j];
                }


                //termino el texto
                secretos2.text = numero_coleccionables + "/8";


            }
            else
            {
                data_exists_1 = false;
                button_new_2.transform.position = button_continue_2.transform.position;
                //0%
                porcentaje2.text = 0 + "%";
                secretos2.text = 0 + "/8";
            }
        }
        else
        {
            data_exists_1 = false;
            button_new_2.transform.position = button_continue_2.transform.position;
            //0%
            porcentaje2.text = 0 + "%";
            secretos2.text = 0 + "/8";
        }
        // Slot 3
        if (File.Exists(Application.persistentDataPath + URL_SAVE_DATA_3))
        {
            BinaryFormatter binFormatter;
            FileStream fStream;


            binFormatter = new BinaryFormatter();
            binFormatter.Binder = new ValoresGlobales.SavedDataBinder();
            //abro la ruta que le digo que es Application.persistentDataPath, osea a donde sea que u unity quiera guardar
            //y obtengo el file, que es lo que previamente guarde con Save
            //FileMode indica el tipo de File a abrir. Open sirve para cuando haya que leerlo, osea LOAD
            fStream = File.Open(Application.persistentDataPath + URL_SAVE_DATA_3, FileMode.Open);
            GameSavedData gameSavedData = null;
            try
            {
                gameSavedData = binFormatter.Deserialize(fStream) as GameSavedData;
            }
            catch (SerializationException)
            {
                // A damaged file, or one holding other types than a save's, shows the slot as empty.
            }
            fStream.Close();

            if (gameSavedData != null && gameSavedData.version + "." + gameSavedData.revision == ValoresGlobales.instance.GetVersion())
            {

                data_exists_2 = true;

                //los datos son validos

                button_continue_3.SetActive(true);

                //con los ultimos datos del guardado, calculo cuantos porciento tenes en el juego

                //aca calculamos el primer numero que es porcentaje de niveles iniciales
                float new_porcentito = 0;

                for (int i = 0; i < gameSavedData.global_estado.Length; i++) //cuenta cuanto hay en el array de estado globales
                {
                    new_porcentito += gameSavedData.global_estado[i];
                }

                //inicializa el porciento adicional
                float new_porcentito2 = 0;

                if (gameSavedData.puertas_estado != null)
                {
                    for (int i = 0; i < gameSavedData.puertas_estado.Length; i++)
                    {
                        new_porcentito2 += gameSavedData.puertas_estado[i];
                    }
                }


                new_porcentito += new_porcentito2 / 6;


                int porcentaje_3 = Mathf.CeilToInt(new_porcentito * 90 / 4);


                porcentaje3.text = porcentaje_3 + "%";


                int numero_coleccionables = 0;


                //cuento la cantidad de coleccionables para mostrarla en el menu
                for (int j = 0; j < gameSavedData.coleccionables_estado.Length; j++)
                {
                    numero_coleccionables += gameSavedData.coleccionables_estado[j];
                }


                //termino el texto
                secretos3.text = numero_coleccionables + "/8";


            }
            else
            {
                data_exists_2 = false;
                button_new_3.transform.position = button_continue_3.transform.position;
                //0%
                porcentaje3.text = 0 + "%";
                secretos3.text = 0 + "/8";
            }
        }
        else
        {
            data_exists_2 = false;
            button_new_3.transform.position = button_continue_3.transform.position;
            //0%
            porcentaje3.text = 0 + "%";
            secretos3.text = 0 + "/8";
        }
    }
}
