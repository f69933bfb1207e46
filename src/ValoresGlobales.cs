/*
 * Keeps one persistent MonoBehaviour that holds game progress and settings and writes them with
 * BinaryFormatter under Application.persistentDataPath, to one of three slot files and to a
 * configuration file. On each scene load, CheckSavedData records the build index and scene type.
 * Menus then only read settings, while other scenes resume, rebuild through CreateNewData or start
 * from defaults. CreateNewData sizes the state arrays from objects found in an overworld scene and
 * then saves. Load, DeleteData and FinishGame replace the same fields for the slot chosen by
 * current_save_slot. Moved and rotated objects are stored as "x,y,z" strings and matched to scene
 * objects named "SavePos" or "RotPoint" plus an index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Globalization;
using DG.Tweening;

public class ValoresGlobales : MonoBehaviour {

	public int idioma_actual;
	/// <summary>
	/// Set by the first Awake; any later copy of this component destroys its own GameObject
	/// instead.
	/// </summary>
	public static ValoresGlobales instance;
    public Color[] paleta0;
    public Color[] paleta1;
    public Color[] paleta2;
	public Color[] paleta3;
	public Color[] paleta4;
	public Color[] paleta5;

	// Guarda si estamos jugando la demo
	public bool is_demo;

	// Version
	private int version = 1;
	/// <summary>
	/// Save writes version and revision into each slot, and Load wipes any slot whose pair differs;
	/// GetVersion joins them, so 1 and 3 give "1.3".
	/// </summary>
	private int revision = 3;

	//Guarda el nivel actual
	public int current_level;
	/// <summary>
	/// Build index of the scene the slot was created in, or -1 after DeleteData, after FinishGame
	/// or when the slot file is missing; CheckSavedData compares it with current_level to choose
	/// comenzado or inicial.
	/// </summary>
	public int last_saved_level;

	//Guarda el id de la puerta por la que hay que salir a la salida
	public int id_puerta;

	//Guarda el id de la siguiente puerta
	private int next_hole_id = -1;

	// Guardamos el estado global del juego
	public int[] global_estado;
	public Personaje.tipo_movimiento last_tipo_movimiento;

	// GUARDAMOS LOS DATOS DE LAS DIFERENTES ZONAS DEL OVERWORLD EN LAS QUE HEMOS ESTADO
	public int[] puertas_estado;
	/// <summary>
	/// Like the other overworld arrays, its length comes from counting scene objects in
	/// CreateNewData, and it becomes null in limbo and ending scenes.
	/// </summary>
	public int[] triggers_estado;
	public int[] zonas_estado;
	
	public int[] interruptores_estado;
	public int[] zonas_negativas_estado;
	
	public int[] tutoriales_estado;
	public int[] coleccionables_estado;

	/// <summary>
	/// Picks the slot file: 0 the first, 1 the second, and any other value, negatives included, the
	/// third.
	/// </summary>
	public int current_save_slot;

	public GameSavedData.objeto_trasladado[] objetos_trasladados;
	public GameSavedData.configuracion configuracion_actual;
	/// <summary>
	/// Each entry is "x,y,angle" from SaveOverworldCurrentState, or null until that runs.
	/// </summary>
	public string[] pos_objeto_rotado;

	/// <summary>
	/// Allocated by CreateNewData with the same length as puertas_estado.
	/// </summary>
	public int[] puertas_ya_visitadas;
	public int id_focus_point;

	//Guarda la config
	private const string URL_CONFIGURATION_DATA = "/EtherealConfig.dat";

	//Guarda las urls de guardado
	private const string URL_SAVE_DATA_1 = "/EtherealSavedData.dat";
	/// <summary>
	/// The slot names, like the configuration name, start with a slash because they are appended
	/// straight to Application.persistentDataPath.
	/// </summary>
	private const string URL_SAVE_DATA_2 = "/EtherealSavedData2.dat";
	private const string URL_SAVE_DATA_3 = "/EtherealSavedData3.dat";

	//Indicador para cuando se haya subido que el mapa esta construido
	public bool already_checked = false;

	// Indicador de que hay que crear datos
	public bool has_to_create_data;

	//Guarda si ya existen datos
	private bool data_already_exists;

	// Guarda si venimos del menú o no
	public bool coming_from_menu;

	//Para saber si la config ya se aplicó
	private bool configuracion_aplicada = false;

	//Guarda la situacion actual del juego
	public situacion current_situacion;

	/// <summary>
	/// Read from the scene's Initializer on every load; it selects the branches taken in
	/// CheckSavedData and CreateNewData.
	/// </summary>
	public Initializer.type current_scene_type;

	/// <summary>
	/// comenzado when the loaded scene is the saved one, inicial otherwise.
	/// </summary>
	public enum situacion {
		inicial, 
		comenzado
	}

	public delegate void AfterCheckSaveAction();
	/// <summary>
	/// Raised only for overworld scenes, after the slot has been checked and, if needed, rebuilt;
	/// menu and level scenes return before reaching it.
	/// </summary>
	public static event AfterCheckSaveAction OnAfterCheckSave;

	//Devuelve la version
	public string GetVersion(){
		return version+"."+revision;
	}

	//Inicializamos las variables
	void Awake () {
		// The first instance survives scene loads, hides the cursor, adds LocalizedText and
		// listens for scene loads; duplicates destroy themselves without subscribing.
		if(instance){
			if(instance != this){
				Destroy(gameObject);
			}
		}else{
			instance = this;
			DontDestroyOnLoad (instance);
			Cursor.visible = false;
			gameObject.AddComponent<LocalizedText>();
			SceneManager.sceneLoaded += CheckSavedData;
		}
	}

	void OnDestroy(){
		SceneManager.sceneLoaded -= CheckSavedData;
	}
		
	//Comprueba si existen datos y sigue el guardado. Si no existen los inicia a 0, si existen comprueba el ultimo y lo da como actual
	void CheckSavedData ( Scene scene, LoadSceneMode mode) {

		// Guardamos el índice de la escena actual
		current_level = SceneManager.GetActiveScene ().buildIndex;

		// Guardamos qué tipo de escena es
		current_scene_type = FindObjectOfType<Initializer> ().current_type;

		// Aplicamos los cambios de audio correspondientes
		AudioController.instance.CheckMixerState ();

		//Si estamos en un menu, cargamos la configuracion
		if (current_scene_type == Initializer.type.menu) {
			// Menus only read or create the configuration file; returning here skips every slot
			// step and the overworld event.
			LoadConfiguration ();
			return;
		}

		current_level = SceneManager.GetActiveScene ().buildIndex;

		// When data is held and the saved level matches, play resumes and the arrays stay as they
		// are. Otherwise level scenes leave all state untouched, while limbo, overworld and ending
		// scenes rebuild and overwrite the slot.
		if (data_already_exists) {

			if (last_saved_level == current_level) {
				current_situacion = situacion.comenzado;
			} else {
				
				
				current_situacion = situacion.inicial;

				// Si estamos en la escena de un hole, no tocamos nada
				if (current_scene_type == Initializer.type.level) {
					// Level scenes leave here, so they never raise OnAfterCheckSave.
					return;
				}

				if (current_scene_type == Initializer.type.limbo ||
				    current_scene_type == Initializer.type.overworld || current_scene_type == Initializer.type.ending) {
					CreateNewData ();
				}
			}

		} else {
			// No data is held yet, as after Load found no file, so defaults are used.
			DatosPorDefecto ();
		}

		// Si es el overworld, avisamos de que ya se ha comprobado el guardado
		if (current_scene_type == Initializer.type.overworld && OnAfterCheckSave != null) {
			OnAfterCheckSave ();
		}
			
	}

	/// <summary>
	/// Acts only when global_estado has length zero, so values already held are kept. It then fills
	/// zeroed arrays of sizes 4, 2 and 8 and calls CreateNewData, which saves them.
	/// </summary>
	private void DatosPorDefecto(){

		// Si no hay estado, lo iniciamos a 0s
		if (global_estado.Length == 0) {
			global_estado = new int[4] {
				0,0,0,0
			};
			tutoriales_estado = new int[2] {
				0,0
			};
			coleccionables_estado = new int[8] {
				0,0,0,0,0,0,0,0
			};
			CreateNewData ();
			data_already_exists = true;
		}

	}

	public int GetNextHole() {
		return next_hole_id;
	}

	public void SetHoleTransition( int next_hole ) {
		next_hole_id = next_hole;
	}

	/*
	 * Crea una nueva partida guardada
	 */
	public void CreateNewData(){

		// In the overworld the door id is reset to -1 and this scene becomes the saved level
		// before the arrays are sized from the scene.
		if (current_scene_type == Initializer.type.overworld) {
			id_puerta = -1;
			last_saved_level = current_level;
			#region puertas_estado & puertas_ya_visitadas
			PuertaGlobal[] array = FindObjectsOfType<PuertaGlobal> ();
			// Counts only doors whose id_puerta isn't -1: five doors with two at -1 give arrays of
			// length 3. Both arrays start at zero.
			int size = 0;
			for (int i = 0; i < array.Length; ++i) {
				if (array [i].id_puerta != -1)
					size++;
			}
			puertas_estado = new int[size];
			puertas_ya_visitadas = new int[puertas_estado.Length];
			#endregion

			triggers_estado = new int[FindObjectsOfType<PuertaTrigger> ().Length];
			zonas_estado = new int[FindObjectsOfType<ControlZona> ().Length];

			#region objetos_trasladados
			int num = 0;
			// The scene must contain a SelectorColoresBase. Only its children carrying SolidoColor
			// with save_last_position set are counted: six children with two flagged give two
			// entries. Their null strings tell UpdateObjetosTrasladados there's nothing to restore
			// yet.
			Transform contenedor_colores = FindObjectOfType<SelectorColoresBase> ().transform;
			for (int i = 0; i < contenedor_colores.childCount; ++i) {
				if (contenedor_colores.GetChild (i).GetComponent<SolidoColor> () && contenedor_colores.GetChild (i).GetComponent<SolidoColor> ().save_last_position)
					num++;
			}
			objetos_trasladados = new GameSavedData.objeto_trasladado[num];
			#endregion

			pos_objeto_rotado = new string[FindObjectsOfType<ObjetosQueRotan>().Length];
			interruptores_estado = new int[FindObjectsOfType<Interruptor>().Length];
			zonas_negativas_estado = new int[FindObjectsOfType<BloqueNegativo>().Length];

			// Needs a Personaje in the scene, whose current movement type is stored.
			last_tipo_movimiento = FindObjectOfType<Personaje> ().tipo_actual;

		} else if(current_scene_type == Initializer.type.limbo || current_scene_type == Initializer.type.ending){
			puertas_estado = null;
			puertas_ya_visitadas = null;
			triggers_estado = null;
			zonas_estado = null;
			objetos_trasladados = null;
			pos_objeto_rotado = null;
			interruptores_estado = null;
			zonas_negativas_estado = null;
			last_saved_level = current_level;
		}

		data_already_exists = true;

		// Saving at once means each rebuild is also written to the slot file.
		Save ();
	}

	/// <summary>
	/// Reads the configuration file through the same binder as the slots and applies only the
	/// language from it; with no file, it writes one from the live options instead.
	/// </summary>
	private void LoadConfiguration(){

		string url = URL_CONFIGURATION_DATA;

		if (File.Exists (Application.persistentDataPath + url)) {

			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SavedDataBinder ();
			GameSavedData data;
			// Closed even when the file can't be read.
			using (FileStream file = File.Open (Application.persistentDataPath + url, FileMode.Open)) {
				data = (GameSavedData)bf.Deserialize (file);
			}

			configuracion_actual = data.configuracion_guardada;
			idioma_actual = configuracion_actual.nuevo_idioma;
				
		} else {
			// GuardarConfiguracionActual reads an OptionsMenu, a TiltShift and an Antialiasing, so
			// all three must be present in the loaded scene.
			GuardarConfiguracionActual ();
		}


	}

	/// <summary>
	/// Builds a fresh configuration from live settings; quality, width, height and fullscreen stay
	/// zero or false because nothing here sets them.
	/// </summary>
	public void GuardarConfiguracionActual(){
		
		string url = URL_CONFIGURATION_DATA;

		configuracion_actual = new GameSavedData.configuracion ();
		configuracion_actual.nuevo_idioma = idioma_actual;
		// Quality level 0 gives true, and any other level gives false.
		configuracion_actual.nuevo_vsync = (QualitySettings.GetQualityLevel () == 0) ? true : false;
		configuracion_actual.nuevo_volumen = FindObjectOfType<OptionsMenu>().volumeSlider.value;
		configuracion_actual.nuevo_tilt = FindObjectOfType<UnityStandardAssets.ImageEffects.TiltShift> ().enabled;
		configuracion_actual.nuevo_antialiasing = FindObjectOfType<UnityStandardAssets.ImageEffects.Antialiasing> ().enabled;

		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file;
		if (File.Exists (Application.persistentDataPath + url)) {
			file = File.Open (Application.persistentDataPath + url, FileMode.Open);
		} else {
			file = File.Create (Application.persistentDataPath + url);
		}

		// Only the configuration is filled; version, revision and every state field keep their
		// defaults in this file.
		GameSavedData data = new GameSavedData ();
		data.configuracion_guardada = configuracion_actual;

		bf.Serialize (file, data);
		file.Close ();
	}


	/// <summary>
	/// Applies saved transforms to scene objects named "SavePos" or "RotPoint" plus an index; each
	/// part does nothing while its first entry is still null. Both arrays must be non-null, as they
	/// are after an overworld CreateNewData or a Load.
	/// </summary>
	public void UpdateObjetosTrasladados(){

		if (objetos_trasladados.Length > 0 && objetos_trasladados [0].position != null) {
			for (int i = 0; i < objetos_trasladados.Length; ++i) {
				Transform _obj = GameObject.Find ("SavePos" + i).transform;
				// Detaching first makes localScale equal the world scale, matching how
				// SaveOverworldCurrentState read it after detaching too.
				_obj.parent = null;
				Vector3 _pos = getVector3fromString (objetos_trasladados [i].position);
				_obj.transform.position = _pos;
				_obj.rotation = Quaternion.Euler (getVector3fromString (objetos_trasladados [i].rotation));
				Vector3 preScale = _obj.localScale;
				_obj.localScale = getVector3fromString (objetos_trasladados [i].scale);
				// Copying z means only changes in x and y count: a scale going from (1,2,1) to
				// (2,1,1) flips the MoveOnNega direction, while (1,2,1) to (1,2,5) does not.
				preScale.z = _obj.localScale.z;
				// Si ha cambiado la escala, cambiamos la dirección de movimiento
				if (_obj.GetComponent<MoveOnNega> () && _obj.localScale != preScale) {
					if (_obj.GetComponent<MoveOnNega> ().current_movement == MoveOnNega.MovementDirection.horizontal) {
						_obj.GetComponent<MoveOnNega> ().current_movement = MoveOnNega.MovementDirection.vertical;
					} else {
						_obj.GetComponent<MoveOnNega> ().current_movement = MoveOnNega.MovementDirection.horizontal;
					}
				}

				// The outline limits are recomputed after the move.
				if (_obj.GetComponent<MovableOutline> ()) {
					_obj.GetComponent<MovableOutline> ().UpdateBoundaries ();
				}
			}
		}

		if(pos_objeto_rotado.Length > 0 && pos_objeto_rotado [0] != null){
			for (int i = 0; i < pos_objeto_rotado.Length; ++i) {
				Transform _obj = GameObject.Find ("RotPoint" + i).transform;
				Vector3 _pos = getVector3fromString (pos_objeto_rotado [i]);
				// The object keeps its own depth, because the stored third part is the rotation
				// angle, not a depth.
				_pos.z = _obj.position.z;
				_obj.position = _pos;
				// SetOffsets runs only after the point has been moved.
				_obj.GetComponent<ObjetosQueRotan> ().SetOffsets ();
			}
		}
	}

	public Vector3 getVector3fromString(string rString){
		// Expects exactly "x,y,z" with a dot for decimals, whatever the locale; fewer parts or text
		// that float.Parse rejects will throw.
		string[] temp = rString.Split(',');
		// For example "0.5,2,-1" gives (0.5, 2, -1); any parts after the third are ignored.
		float x = float.Parse(temp[0], CultureInfo.InvariantCulture);
		float y = float.Parse(temp[1], CultureInfo.InvariantCulture);
		float z= float.Parse(temp[2], CultureInfo.InvariantCulture);
		Vector3 rValue = new Vector3(x,y,z);
		return rValue;
	}

	public string getStringfromVector3(Vector3 rVector){
		// (1.5, 0, -2) becomes "1.5,0,-2", which getVector3fromString reads back unchanged.
		float x = rVector.x;
		float y = rVector.y;
		float z = rVector.z;
		// A dot for decimals whatever the locale, so a comma only ever separates the parts.
		return x.ToString(CultureInfo.InvariantCulture)+","+y.ToString(CultureInfo.InvariantCulture)+","+z.ToString(CultureInfo.InvariantCulture);
	}

	void Update() {
		// Holding Right Control while P is pressed saves a screenshot at native size, since the
		// scale factor is 1.
		if (Input.GetKey (KeyCode.RightControl) && Input.GetKeyDown (KeyCode.P)) {
			ScreenCapture.CaptureScreenshot ("Screenshot.png", 1);
		}
	}

	/// <summary>
	/// Copies live transforms into the arrays only and writes no file, so Save must follow to keep
	/// them. Positions are stored minus Controlador.instance.global_offset, and each object is
	/// detached from its parent first. Both arrays must be non-null, and every indexed name must
	/// exist in the scene.
	/// </summary>
	public void SaveOverworldCurrentState(){
		
		for (int i = 0; i < objetos_trasladados.Length; ++i) {
			Transform _obj = GameObject.Find ("SavePos" + i).transform;
			_obj.parent = null;
			objetos_trasladados [i].position = getStringfromVector3 (_obj.position - Controlador.instance.global_offset);
			objetos_trasladados [i].rotation = getStringfromVector3 (_obj.rotation.eulerAngles);
			objetos_trasladados [i].scale = getStringfromVector3 (_obj.localScale);
		}

		for (int i = 0; i < pos_objeto_rotado.Length; ++i) {
			Transform _obj = GameObject.Find ("RotPoint" + i).transform;
			_obj.parent = null;
			Vector3 temp = _obj.position;
			// The rotation's z angle replaces the depth, giving "x,y,angle".
			temp.z = _obj.rotation.eulerAngles.z;
			pos_objeto_rotado [i] = getStringfromVector3 (temp - Controlador.instance.global_offset);
		}
	}

	/// <summary>
	/// Outside the overworld, the stored movement type is left as is.
	/// </summary>
	public void UpdateTipoMovimiento(){
		if (current_scene_type == Initializer.type.overworld) {
			last_tipo_movimiento = Personaje.instance.tipo_actual;
		}
	}

	public void ChangeStateDoor(){
		// Null or empty arrays are skipped; otherwise id_puerta must already hold a valid index,
		// since the -1 set by CreateNewData or an id past the end would throw.
		if (puertas_estado != null && puertas_estado.Length > 0) {
			puertas_estado [id_puerta] = 1;
		}
	}

	/*
	 * Guarda el estado actual del juego en un slot de guardado
	 */
	public void Save(){

		string url;
		// Same slot mapping as Load and DeleteData.
		if(current_save_slot == 0){
			url = URL_SAVE_DATA_1;
		}else if(current_save_slot == 1){
			url = URL_SAVE_DATA_2;
		}else{
			url = URL_SAVE_DATA_3;
		}

		// The blink coroutine, started by name, outlives this call: the write below finishes
		// first, and the icon then fades for about three seconds.
		StartCoroutine ("SavingIcon");

		BinaryFormatter bf = new BinaryFormatter();
		FileStream file;
		if(File.Exists(Application.persistentDataPath + url)){
			file = File.Open(Application.persistentDataPath + url, FileMode.Open);
		}else{
			file = File.Create(Application.persistentDataPath + url);
		}

		// Every field is filled from the live state, so a slot always holds the full set,
		// including null arrays from limbo or ending.
		GameSavedData data = new GameSavedData ();

		data.version = version;
		data.revision = revision;

		data.last_saved_level = last_saved_level;
		data.global_estado = global_estado;
		data.puertas_estado = puertas_estado;
		data.puertas_ya_visitadas = puertas_ya_visitadas;
		data.triggers_estado = triggers_estado;
		data.zonas_estado = zonas_estado;
		data.objetos_trasladados = objetos_trasladados;
		data.pos_objeto_rotado = pos_objeto_rotado;
		data.id_focus_point = id_focus_point;
		data.id_puerta = id_puerta;
		data.last_tipo_movimiento = last_tipo_movimiento;
		data.interruptores_estado = interruptores_estado;
		data.zonas_negativas_estado = zonas_negativas_estado;
		data.tutoriales_estado = tutoriales_estado;
		data.coleccionables_estado = coleccionables_estado;


		bf.Serialize(file, data);
		file.Close();

		// Marked so that the next CheckSavedData takes the resume-or-rebuild branch.
		data_already_exists = true;
	}

	/// <summary>
	/// Without an object named "SaveIndicador" nothing happens. Otherwise a white image fades in
	/// and out three times, 0.5 s each way, three seconds in all.
	/// </summary>
	IEnumerator SavingIcon(){
		if(GameObject.Find("SaveIndicador")){
			UnityEngine.UI.Image _image = GameObject.Find ("SaveIndicador").GetComponent<UnityEngine.UI.Image> ();
			Color color = Color.white;
			color.a = 0;
			_image.color = color;
			for(int i=0; i<3; ++i){
				_image.DOFade (1, 0.5f);
				yield return new WaitForSeconds (0.5f);
				_image.DOFade (0, 0.5f);
				yield return new WaitForSeconds (0.5f);
			}
		}
	}

	/// <summary>
	/// Same blink as SavingIcon but in red, started by DeleteData.
	/// </summary>
	IEnumerator DeletingIcon(){
		if(GameObject.Find("SaveIndicador")){
			UnityEngine.UI.Image _image = GameObject.Find ("SaveIndicador").GetComponent<UnityEngine.UI.Image> ();
			Color color = Color.red;
			color.a = 0;
			_image.color = color;
			for(int i=0; i<3; ++i){
				_image.DOFade (1, 0.5f);
				yield return new WaitForSeconds (0.5f);
				_image.DOFade (0, 0.5f);
				yield return new WaitForSeconds (0.5f);
			}
		}
	}

	/*
	 * Carga los datos guardados en un slot de guardado
	 */
	public void Load(){

		string url;
		if(current_save_slot == 0){
			url = URL_SAVE_DATA_1;
		}else if(current_save_slot == 1){
			url = URL_SAVE_DATA_2;
		}else{
			url = URL_SAVE_DATA_3;
		}

		// A missing file sets last_saved_level to -1 and data_already_exists to false, so the next
		// CheckSavedData falls through to DatosPorDefecto.
		if(File.Exists(Application.persistentDataPath + url)){

			BinaryFormatter bf = new BinaryFormatter();
			// The binder rejects any type outside the game assembly, primitives and strings before
			// it is created.
			bf.Binder = new SavedDataBinder ();
			GameSavedData data;
			// Closed even when the file can't be read.
			using (FileStream file = File.Open(Application.persistentDataPath + url, FileMode.Open)) {
				data = (GameSavedData)bf.Deserialize(file);
			}

			// Any mismatch of version or revision wipes the slot and rebuilds it from scratch,
			// with no attempt to migrate; DeleteData has already written that fresh save.
			if (version != data.version || revision != data.revision) {
				DeleteData (true);
				data_already_exists = true;
				return;
			}

			// Only now, with a matching version, does the saved state replace the live fields.
			last_saved_level = data.last_saved_level;
			global_estado = data.global_estado;
			puertas_estado = data.puertas_estado;
			puertas_ya_visitadas = data.puertas_ya_visitadas;
			triggers_estado = data.triggers_estado;
			zonas_estado = data.zonas_estado;
			objetos_trasladados = data.objetos_trasladados;
			pos_objeto_rotado = data.pos_objeto_rotado;
			id_focus_point = data.id_focus_point;
			id_puerta = data.id_puerta;
			last_tipo_movimiento = data.last_tipo_movimiento;
			interruptores_estado = data.interruptores_estado;
			zonas_negativas_estado = data.zonas_negativas_estado;
			tutoriales_estado = data.tutoriales_estado;
			coleccionables_estado = data.coleccionables_estado;

			data_already_exists = true;
		}else{
			last_saved_level = -1;
			data_already_exists = false;
		}

	}

	/*
	 * Borra los datos guardados
	 */
	public void DeleteData(bool immediate = false){

		string url;
		if(current_save_slot == 0){
			url = URL_SAVE_DATA_1;
		}else if(current_save_slot == 1){
			url = URL_SAVE_DATA_2;
		}else{
			url = URL_SAVE_DATA_3;
		}

		// Existing arrays become zeroed arrays of the same length, and null ones stay null: a
		// three-door puertas_estado becomes new int[3].
		last_saved_level = -1;
		puertas_estado = puertas_estado == null ? null : new int[puertas_estado.Length];
		puertas_ya_visitadas = puertas_ya_visitadas == null ? null : new int[puertas_ya_visitadas.Length];
		triggers_estado = triggers_estado == null ? null : new int[triggers_estado.Length];
		zonas_estado = zonas_estado == null ? null : new int[zonas_estado.Length];
		objetos_trasladados = objetos_trasladados == null ? null : new GameSavedData.objeto_trasladado[objetos_trasladados.Length];
		pos_objeto_rotado = pos_objeto_rotado == null ? null : new string[pos_objeto_rotado.Length];
		id_focus_point = 0;
		id_puerta = 0;
		last_tipo_movimiento = Personaje.tipo_movimiento.horizontal;
		interruptores_estado = interruptores_estado == null ? null : new int[interruptores_estado.Length];
		zonas_negativas_estado = zonas_negativas_estado == null ? null : new int[zonas_negativas_estado.Length];

		// Fixed sizes 4, 2 and 8, the same ones DatosPorDefecto and FinishGame use.
		global_estado = new int[4] {
			0,0,0,0
		};
		tutoriales_estado = new int[2] {
			0,0
		};
		coleccionables_estado = new int[8] {
			0,0,0,0,0,0,0,0
		};

		if(File.Exists(Application.persistentDataPath + url)){
			// The red blink runs only when the file existed and the call isn't immediate, as it is
			// when Load calls it.
			if (!immediate) StartCoroutine ("DeletingIcon");
			File.Delete (Application.persistentDataPath + url);
		}

		// CreateNewData then rebuilds for the current scene and saves, so the slot file exists
		// again afterwards; in the overworld it also resizes the arrays from the scene.
		CreateNewData ();
	}

	/// <summary>
	/// Resets the same fields as DeleteData but keeps the file and overwrites it through Save;
	/// without CreateNewData, the array lengths stay as they were.
	/// </summary>
	public void FinishGame(){

		last_saved_level = -1;
		puertas_estado = puertas_estado == null ? null : new int[puertas_estado.Length];
		puertas_ya_visitadas = puertas_ya_visitadas == null ? null : new int[puertas_ya_visitadas.Length];
		triggers_estado = triggers_estado == null ? null : new int[triggers_estado.Length];
		zonas_estado = zonas_estado == null ? null : new int[zonas_estado.Length];
		objetos_trasladados = objetos_trasladados == null ? null : new GameSavedData.objeto_trasladado[objetos_trasladados.Length];
		pos_objeto_rotado = pos_objeto_rotado == null ? null : new string[pos_objeto_rotado.Length];
		id_focus_point = 0;
		id_puerta = 0;
		last_tipo_movimiento = Personaje.tipo_movimiento.horizontal;
		interruptores_estado = interruptores_estado == null ? null : new int[interruptores_estado.Length];
		zonas_negativas_estado = zonas_negativas_estado == null ? null : new int[zonas_negativas_estado.Length];

		global_estado = new int[4] {
			0,0,0,0
		};
		tutoriales_estado = new int[2] {
			0,0
		};
		coleccionables_estado = new int[8] {
			0,0,0,0,0,0,0,0
		};
		Save ();
	}

	// Solo deja deserializar los tipos de los datos guardados
	public sealed class SavedDataBinder : SerializationBinder {
		/// <summary>
		/// Resolves the named type and allows it only if it, or its element type for an array, is
		/// primitive, string or from the assembly of GameSavedData. Anything else, or a name that
		/// doesn't resolve, throws SerializationException and stops Deserialize. For example
		/// Int32[] passes through its element, while int[][] fails because its element int[] is
		/// none of these.
		/// </summary>
		public override System.Type BindToType (string assemblyName, string typeName) {
			System.Type tipo = System.Type.GetType (typeName + ", " + assemblyName);
			if (tipo != null) {
				System.Type elemento = tipo.IsArray ? tipo.GetElementType () : tipo;
				if (elemento.Assembly == typeof(GameSavedData).Assembly || elemento.IsPrimitive || elemento == typeof(string)) {
					return tipo;
				}
			}
			throw new SerializationException ("Tipo no permitido: " + typeName);
		}
	}
}
