/*
 * Holds all the interface text as two-entry string arrays, one per key, with English at index 0
 * and Spanish at index 1. The arrays are filled in code during Awake and reached through a static
 * instance. LocalizeThis reads them by reflection: it takes the field whose name equals its
 * GameObject's name, then picks the entry at ValoresGlobales.instance.idioma_actual. So field
 * names, GameObject names and the language index must all agree. Unity runs the Awake calls of a
 * loaded scene before its Start calls, so the arrays are filled before LocalizeThis.Start first
 * reads them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

/// <summary>
/// Renaming a field makes GetField in LocalizeThis return null for any GameObject still carrying
/// the old name. Actualizar then throws a NullReferenceException at runtime, with no compile error,
/// so field and GameObject names must be changed together.
/// </summary>
public class LocalizedText : MonoBehaviour
{
    /// <summary>
    /// Set by the first LocalizedText to run Awake. LocalizeThis reads it with no null check, so
    /// one LocalizedText must exist in any scene that uses LocalizeThis.
    /// </summary>
    public static LocalizedText instance;
    /// <summary>
    /// The fields are public so that reflection's GetField, which finds only public instance fields
    /// by default, can reach them. They are hidden in the Inspector because InicializarTextos
    /// overwrites any serialized value anyway. The same holds for every array below.
    /// </summary>
    [HideInInspector] public string[] start;
    [HideInInspector] public string[] options;
    [HideInInspector] public string[] credits;
    [HideInInspector] public string[] quit;
    /// <summary>
    /// The suffix rises with quality: quality_3 is the HIGH label, quality_2 MEDIUM and quality_1
    /// LOW.
    /// </summary>
    [HideInInspector] public string[] quality_3;
    [HideInInspector] public string[] quality_2;
    [HideInInspector] public string[] quality_1;
    [HideInInspector] public string[] resolution;
    [HideInInspector] public string[] volume;
    [HideInInspector] public string[] fullscreen;
    [HideInInspector] public string[] antialiasing;
    [HideInInspector] public string[] tilt_shift;
    [HideInInspector] public string[] apply;
    [HideInInspector] public string[] back;
    [HideInInspector] public string[] resume;
    [HideInInspector] public string[] new_game;
    [HideInInspector] public string[] slot;
    [HideInInspector] public string[] confirm_new_game;
    [HideInInspector] public string[] confirm_quit;
    /// <summary>
    /// The same prompt in two variants that differ only in the input they name, space or A.
    /// </summary>
    [HideInInspector] public string[] tutorial_a;
    [HideInInspector] public string[] tutorial_b;
    [HideInInspector] public string[] yes;
    [HideInInspector] public string[] no;
    [HideInInspector] public string[] menu_return;
    [HideInInspector] public string[] menu_restart;
    [HideInInspector] public string[] menu_quit;
    [HideInInspector] public string[] confirm_back_to_menu;
    [HideInInspector] public string[] confirm_restart;
    /// <summary>
    /// credits_1 and credits_2 share the same body text in each language, and credits_2 adds a
    /// closing message after it.
    /// </summary>
    [HideInInspector] public string[] credits_1;
    [HideInInspector] public string[] credits_2;


    //*****************MÉTODOS*******************

    public void Awake()
    {
        //Funciones de Singleton(no se pueden crear varios controladores en la escena, de serlo se destruye)
        if (instance)
        {
            // Only a second instance is removed, and the first keeps the static slot.
            // Destroy(this) removes this component, not its GameObject, and Unity carries out the
            // removal at the end of the frame.
            if (instance != this)
                Destroy(this);
        }
        else
            instance = this;

        // This runs on every instance, including a duplicate just marked for destruction. Only the
        // arrays of the static instance are read through LocalizeThis.
        InicializarTextos();
    }

    //****************METODOS*************************

    private void InicializarTextos()
    {
        // Every array here gets exactly two entries. LocalizeThis indexes by idioma_actual with no
        // bounds check, so a language index of 2 or more throws IndexOutOfRangeException unless a
        // third entry is added to every array.
        start = new string[2] { "START", "COMENZAR" };
        options = new string[2] { "OPTIONS", "OPCIONES" };
        credits = new string[2] { "CREDITS", "CRÉDITOS" };
        quit = new string[2] { "QUIT", "SALIR" };
        // LocalizeThis counts spaces before telling an AutoScaleButtonLine parent the size: it
        // sends the length minus the number of spaces. "Quality | HIGH" has 14 characters and 2
        // spaces, so it sends 12. The " | " separator therefore adds one to that count.
        quality_3 = new string[2] { "Quality | HIGH", "Calidad | ALTA" };
        quality_2 = new string[2] { "Quality | MEDIUM", "Calidad | MEDIA" };
        quality_1 = new string[2] { "Quality | LOW", "Calidad | BAJA" };
        resolution = new string[2] { "Resolution", "Resolución" };
        volume = new string[2] { "Volume", "Volúmen" };
        // Some keys hold the same word at both indices. The Spanish entry must still be present,
        // because the lookup always indexes by language and never falls back to English.
        fullscreen = new string[2] { "Fullscreen", "Fullscreen" };
        antialiasing = new string[2] { "Antialiasing", "Antialiasing" };
        tilt_shift = new string[2] { "Tilt Shift", "Tilt Shift" };
        apply = new string[2] { "Apply", "Aplicar" };
        back = new string[2] { "BACK", "VOLVER" };
        resume = new string[2] { "RESUME", "CONTINUAR" };
        // Translations change the count sent to ActualizarLinea. "NEW GAME" gives 8 minus 1 space
        // = 7, while "NUEVA PARTIDA" gives 13 minus 1 = 12. Longer labels in one language alter
        // the line for that language only.
        new_game = new string[2] { "NEW GAME", "NUEVA PARTIDA" };
        slot = new string[2] { "SLOT", "CASILLA" };
        // Each confirmation sentence is one string with no line breaks, so any wrapping comes from
        // the settings of the Text component that shows it.
        confirm_new_game = new string[2] { "Do you want to delete previous saved data and start a new game?", "Quieres borrar la partida anterior y comenzar una nueva?" };
        confirm_quit = new string[2] { "Do you want to quit?", "Quieres salir?" };
        // Keep the number of words close to the English when editing. The count LocalizeThis sends
        // drops by one for each space, so "PRESIONA ESPACIO" sends 15.
        tutorial_a = new string[2] { "PRESS SPACE", "PRESIONA ESPACIO" };
        tutorial_b = new string[2] { "PRESS A", "PRESIONA A" };
        // Case is shown exactly as written here, because LocalizeThis assigns the string without
        // any case conversion.
        yes = new string[2] { "yes", "si" };
        no = new string[2] { "no", "no" };

        // menu_return and back hold the same Spanish word but are separate keys. Each can be
        // edited without affecting the other, and each needs a GameObject named after it to be
        // used.
        menu_return = new string[2] { "RETURN", "VOLVER" };
        menu_restart = new string[2] { "RESTART", "REINICIAR" };
        // The Spanish entries of the two confirmations begin without an opening question mark.
        // Whatever is typed here is displayed unchanged.
        confirm_back_to_menu = new string[2] { "Are you sure you want to go back to the main menu?", "Estás seguro que quieres volver al menu principal?" };
        confirm_restart = new string[2] { "Are you sure you want to restart this level?", "Estás seguro que quieres reiniciar este nivel?" };

        // Each credits entry is a single string built by concatenation, with line breaks written
        // as literal "\n". The long runs of bare "\n" leave vertical gaps between sections, so
        // removing or adding one shifts everything below it. The space-based count in LocalizeThis
        // also applies here if the credits text sits under an AutoScaleButtonLine.
        credits_1 = new string[2] { 
            "GAME BY\n"  +
            "Alex Moreno\n" +
            "Sam Ortega\n" +
            "\n\n\n"  +
            "PALEWIND STUDIO\n" +
            "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n" +
            "SPECIAL THANKS\n" +
            "\n"  +
            "Humble Bundle Team\n" +
            "Mark Dalton\n" +
            "\n" +
            "Our testers, colleagues and friends\n" +
            "\n" +
            "Adrian Velloso\n" +
            "Bruno Caldera Ivanez\n" +
            "Elias Montoro\n" +
            "Paula Quiroga\n" +
            "Ramiro Lettieri\n" +
            "Oscar Vandel\n" +
            "Henry Dask\n" +
            "Anders Moll\n" +
            "Pipo Arrieta\n" +
            "Tati Ferrand\n" +
            "Julia Noemí Salvat\n" +
            "Ignacio Pradel\n" +
            "Hugo Valtierra\n" +
            "Patrick Dunmore\n" +
            "Emilio Tornese\n" +
            "Ruben Ocampo\n" +
            "Pablo Vrankov\n" +
            "Enzo Marelli\n" +
            "Gustavo Ferrand\n" +
            "Mia Ashdown\n" +
            "Leo Ashdown\n" +
            "Mateo Ibarra Solis\n" +
            "Joaquín Reuter\n" +
            "Valentín O'Hara\n" +
            "Gael Duprat\n" +
            "Ciro Lanfranco\n" +
            "Marcos Bellini\n" +
            "Fito Morandi\n" +
            "Fito Galarza\n" +
            "Rodrigo Santarelli\n" +
            "Kipo\n" +
            "Simón Altamira\n" +
            "Lautaro Ferro\n" +
            "Ezequiel Brandoni\n" +
            "Damián Quintana\n" +
            "Tobías Etcheverry\n" +
            "Pedro Luis Almada\n" +
            "Ariel Castaño\n" +
            "Franco Lamas\n" +
            "Raúl Medrano\n" +
            "Camilo Vitale\n" +
            "Victoria Pellegri\n" +
            "Mauro Olivera\n" +
            "Kevin Esteban Roldán\n" +
            "Dario Costanzo\n" +
            "Sol Arenas Peralta\n" +
            "Lucio Marenco\n" +
            "Archer Holt\n" +
            "\n" +
            "Awesome creators that made tools used on the development of this game\n" +
            "\n"  +
            "Marco Fiorelli(DOTween)\n" +
            "Haruto Sekine(Shaders)\n" +
            "Generic Evil Business LTD(Painterly)"  ,
            "UN JUEGO DE\n"  +
            "Alex Moreno\n" +
            "Sam Ortega\n" +
            "\n\n\n" +
            "PALEWIND STUDIO\n" +
            "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n" +
            "AGRADECIMIENTOS ESPECIALES\n" +
            "\n"  +
            "Equipo de Humble Bundle\n" +
            "Mark Dalton\n" +
            "\n" +
            "Nuestros testers, colegas y amigos\n" +
            "\n" +
            "Adrian Velloso\n" +
            "Bruno Caldera Ivanez\n" +
            "Elias Montoro\n" +
            "Paula Quiroga\n" +
            "Ramiro Lettieri\n" +
            "Oscar Vandel\n" +
            "Henry Dask\n" +
            "Anders Moll\n" +
            "Pipo Arrieta\n" +
            "Tati Ferrand\n" +
            "Julia Noemí Salvat\n" +
            "Ignacio Pradel\n" +
            "Hugo Valtierra\n" +
            "Patrick Dunmore\n" +
            "Emilio Tornese\n" +
            "Ruben Ocampo\n" +
            "Pablo Vrankov\n" +
            "Enzo Marelli\n" +
            "Gustavo Ferrand\n" +
            "Mia Ashdown\n" +
            "Leo Ashdown\n" +
            "Mateo Ibarra Solis\n" +
            "Joaquín Reuter\n" +
            "Valentín O'Hara\n" +
            "Gael Duprat\n" +
            "Ciro Lanfranco\n" +
            "Marcos Bellini\n" +
            "Fito Morandi\n" +
            "Fito Galarza\n" +
            "Rodrigo Santarelli\n" +
            "Kipo\n" +
            "Simón Altamira\n" +
            "Lautaro Ferro\n" +
            "Ezequiel Brandoni\n" +
            "Damián Quintana\n" +
            "Tobías Etcheverry\n" +
            "Pedro Luis Almada\n" +
            "Ariel Castaño\n" +
            "Franco Lamas\n" +
            "Raúl Medrano\n" +
            "Camilo Vitale\n" +
            "Victoria Pellegri\n" +
            "Mauro Olivera\n" +
            "Kevin Esteban Roldán\n" +
            "Dario Costanzo\n" +
            "Sol Arenas Peralta\n" +
            "Lucio Marenco\n" +
            "Archer Holt\n" +
            "\n" +
            "Increibles desarrolladores que crearon herramientas usadas en este juego\n" +
            "\n"     +
            "Marco Fiorelli(DOTween)\n" +
            "Haruto Sekine(Shaders)\n" +
            "Generic Evil Business LTD(Painterly)"            
        };

        // Repeats credits_1 for each language, then appends a run of blank lines and a closing
        // message. The tools line ends without "\n", so that run begins directly after it. A
        // change to the shared body has to be made in four places: both languages of credits_1 and
        // of credits_2.
        credits_2 = new string[2] 
        { 
            "GAME BY\n"  +
            "Alex Moreno\n" +
            "Sam Ortega\n"                                                                                                                                                       +  
            "\n\n\n"  +
            "PALEWIND STUDIO\n" +
            "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n" +
            "SPECIAL THANKS\n" +
            "\n"  +
            "Humble Bundle Team\n" +
            "Mark Dalton\n" +
            "\n" +
            "Our testers, colleagues and friends\n" +
            "\n" +
            "Adrian Velloso\n" +
            "Bruno Caldera Ivanez\n" +
            "Elias Montoro\n" +
            "Paula Quiroga\n" +
            "Ramiro Lettieri\n" +
            "Oscar Vandel\n" +
            "Henry Dask\n" +
            "Anders Moll\n" +
            "Pipo Arrieta\n" +
            "Tati Ferrand\n" +
            "Julia Noemí Salvat\n" +
            "Ignacio Pradel\n" +
            "Hugo Valtierra\n" +
            "Patrick Dunmore\n" +
            "Emilio Tornese\n" +
            "Ruben Ocampo\n" +
            "Pablo Vrankov\n" +
            "Enzo Marelli\n" +
            "Gustavo Ferrand\n" +
            "Mia Ashdown\n" +
            "Leo Ashdown\n" +
            "Mateo Ibarra Solis\n" +
            "Joaquín Reuter\n" +
            "Valentín O'Hara\n" +
            "Gael Duprat\n" +
            "Ciro Lanfranco\n" +
            "Marcos Bellini\n" +
            "Fito Morandi\n" +
            "Fito Galarza\n" +
            "Rodrigo Santarelli\n" +
            "Kipo\n" +
            "Simón Altamira\n" +
            "Lautaro Ferro\n" +
            "Ezequiel Brandoni\n" +
            "Damián Quintana\n" +
            "Tobías Etcheverry\n" +
            "Pedro Luis Almada\n" +
            "Ariel Castaño\n" +
            "Franco Lamas\n" +
            "Raúl Medrano\n" +
            "Camilo Vitale\n" +
            "Victoria Pellegri\n" +
            "Mauro Olivera\n" +
            "Kevin Esteban Roldán\n" +
            "Dario Costanzo\n" +
            "Sol Arenas Peralta\n" +
            "Lucio Marenco\n" +
            "Archer Holt\n" +
            "\n" +
            "Awesome creators that made tools used on the development of this game\n" +
            "\n"     +
            "Marco Fiorelli(DOTween)\n" +
            "Haruto Sekine(Shaders)\n" +
            "Generic Evil Business LTD(Painterly)"  +
            "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n" +
            "We deeply want to thank our families, our friends and everyone that helped and supported us over this past years. " +
            "The development of this game was a rollercoaster but overall a great, humbling and enriching experience. " +
            "We want to honor those developers and artists that inspired us trying to keep up the legacy of this craftment." +
            "\n\n" +
            "We hope we have respected your time and that you leave the world of ETHEREAL carrying a small part with you." +
            "\n\n" +
            "From the end of the world, we could not be more thankful." +
            "\n\n" +
            "Alex & Sam" ,

            "UN JUEGO DE\n"  +
            "Alex Moreno\n" +
            "Sam Ortega\n" +
            "\n\n\n" +
            "PALEWIND STUDIO\n" +
            "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n" +
            "AGRADECIMIENTOS ESPECIALES\n" +
            "\n"  +
            "Equipo de Humble Bundle\n" +
            "Mark Dalton\n" +
            "\n" +
            "Nuestros testers, colegas y amigos\n" +
            "\n" +
            "Adrian Velloso\n" +
            "Bruno Caldera Ivanez\n" +
            "Elias Montoro\n" +
            "Paula Quiroga\n" +
            "Ramiro Lettieri\n" +
            "Oscar Vandel\n" +
            "Henry Dask\n" +
            "Anders Moll\n" +
            "Pipo Arrieta\n" +
            "Tati Ferrand\n" +
            "Julia Noemí Salvat\n" +
            "Ignacio Pradel\n" +
            "Hugo Valtierra\n" +
            "Patrick Dunmore\n" +
            "Emilio Tornese\n" +
            "Ruben Ocampo\n" +
            "Pablo Vrankov\n" +
            "Enzo Marelli\n" +
            "Gustavo Ferrand\n" +
            "Mia Ashdown\n" +
            "Leo Ashdown\n" +
            "Mateo Ibarra Solis\n" +
            "Joaquín Reuter\n" +
            "Valentín O'Hara\n" +
            "Gael Duprat\n" +
            "Ciro Lanfranco\n" +
            "Marcos Bellini\n" +
            "Fito Morandi\n" +
            "Fito Galarza\n" +
            "Rodrigo Santarelli\n" +
            "Kipo\n" +
            "Simón Altamira\n" +
            "Lautaro Ferro\n" +
            "Ezequiel Brandoni\n" +
            "Damián Quintana\n" +
            "Tobías Etcheverry\n" +
            "Pedro Luis Almada\n" +
            "Ariel Castaño\n" +
            "Franco Lamas\n" +
            "Raúl Medrano\n" +
            "Camilo Vitale\n" +
            "Victoria Pellegri\n" +
            "Mauro Olivera\n" +
            "Kevin Esteban Roldán\n" +
            "Dario Costanzo\n" +
            "Sol Arenas Peralta\n" +
            "Lucio Marenco\n" +
            "Archer Holt\n" +
            "\n" +
            "Increibles desarrolladores que crearon herramientas usadas en este juego\n" +
            "\n"     +
            "Marco Fiorelli(DOTween)\n" +
            "Haruto Sekine(Shaders)\n" +
            "Generic Evil Business LTD(Painterly)" +
            "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n" +
            "Queremos agradecer profundamente a nuestra familia, a nuestros amigos y a todos " +
            "aquellos que nos ayudaron y apoyaron durante estos últimos años." +
            " El desarrollo de este juego ha sido una montaña rusa de emociones" +
            " pero en general una enriquecedora experiencia. Queremos aprovechar " +
            "a honrar a esos desarrolladores y artistas que nos han inspirado a tratar" +
            " de mantener en alza el legado de este oficio." +
            "\n\n" +
            "Esperamos humildemente haber respetado tu tiempo y que te lleves adonde vayas un pequeño fragmento de ETHEREAL." +
            "\n\n" +
            "Desde el fin del mundo, te saludamos. No podríamos estar más agradecidos." +
            "\n\n" +
            "Alex & Sam" 
        };
    }
}
