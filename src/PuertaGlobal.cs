using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;

public class PuertaGlobal : MonoBehaviour 
{
	public GameObject indicador_ow_coleccionable;
	public int index_coleccionable;
	private AudioSource _source;
	private AudioClip personaje_enter_clip, open_clip, entrar_clip, salir_clip, cerrar_clip;
	//FinalCompleto clips
	private AudioClip blink, camera_movement, flashlight, flash_0, flash_1, flash_2, flash_3, flash_4, hide, rotation, rotation_end;
	private AudioClip rotacion_activa, rotacion_desactiva;
	//se le puede asignar una puerta objetivo
	public PuertaGlobal puerta_objetivo;
	//referencia a la puerta
	public Transform _puerta;
	//referencias a los gameobject que indican la puerta
	public Transform[] detalles;
	[HideInInspector]
	public GameObject detalles_puerta_global;
	[HideInInspector]
	public GameObject detalles_puerta_final;
	[HideInInspector]
	public GameObject detalles_puerta_normal;
	public ColeccionablesLimbo coleccionables1;
	public ColeccionablesLimbo coleccionables2;
	public ColeccionablesLimbo coleccionables3;
	public ColeccionablesLimbo coleccionables4;
	//referencias a los componentes globales de la puerta
	public SpriteRenderer sprite_puerta;
	public ParticleSystem[] particulas_cerrar;
	private float offset_abierto_value = 1.0f;
	private float full_abierto_value = 2.5f;
	private float ancho_ref = 2.0f;
	private bool abierto;
	public bool mantener_abierta;
	//custom_initial_alpha es para cuando es necesario que la puerta empieze un poco visible
	public float custom_initial_alpha = 1f;
	private float on_touch_scale = 1.1f;
	private float on_open_scale = 0.8f;
	private float normal_scale = 0.9f;
	
	//referencias
	private GameObject back_puerta;
	private bool on_trigger;
	private bool accionando;
	//calculos
	private Vector3 posicion_inicial_puerta;
	private Vector3 offset_abierto;
	//id para el guardado de cada estado en Valores Globales.
	public int id_puerta;
	private bool mostrando_indicador_completado;
	private bool showing_progress_limbo;
	//para saber si la escena actual es con la que debe abrir o no (caso puerta final)
	public static PuertaGlobal puerta_para_salir;
	
	//la linea que se mueve cuando se entra a una escena nueva con indicadores prendidos
	public LineRenderer contenedor_indicadores;
	//activa indica que esta puerta en realidad ejecutará algo, ponerlo para quitarselos a las demás
	public bool activa;
	//para definir que el cuadrado final está completo (por todos los medios, incluyendo por omision)
	public bool puerta_final_completa;
	
	//Para saber en que id puerta de ValoresGlobales está este script.
	void Awake ()
	{
		//toma el nombre de la puerta y lo guarda en la variable id
		int value;
		// The id is whatever follows the first six characters of the object name, so "puerta3" and
		// "Puerta3" both give 3; a name shorter than six characters makes Substring throw before
		// TryParse runs, and any non-numeric suffix such as "Inicial" falls through to -1.
		if (int.TryParse(gameObject.name.Substring("puerta".Length), out value))
		{
			id_puerta = value;
		}
		//si no se encuentra ningún número en el nombre de la puerta, se asume que se trata de la puerta que comienza todo el juego.
		else
		{
			// -1 marks the door that starts the game; other code checks for this value to choose
			// scene targets, skip indicators and set the global progress flags.
			id_puerta = -1;
		}
		
		//guardar la posición inicial
		posicion_inicial_puerta = _puerta.position;
		// Depth 1 puts the closed door behind the plane the character walks on; Salir and Abrir
		// later move it to -4 to bring it in front.
		posicion_inicial_puerta.z = 1;
		_puerta.position = posicion_inicial_puerta;
		
		//necesita saber que ultima puerta se abrió o avisar que ya estamos en una nueva sección
		Initializer.OnInicio += CheckearStatus;
		
		//la sombra debe colocarse como hijo de la puerta
		detalles[2].parent = _puerta;
		// The shadow detail becomes a child of the moving door so it follows the slide; -0.1 in
		// local z draws it just in front of the door sprite.
		detalles[2].localPosition = new Vector3(0f,0f,-0.1f);
		
		//guardar las referencias
		back_puerta = transform.Find("BackPuerta").gameObject;
		//desactivo el back de la puerta
		back_puerta.SetActive(false);
		//guardar referencia a detalles final
		if(transform.Find("DetallesPuertaFinal"))
		{
			// The final-door details are optional; every later use checks detalles_puerta_final
			// first, and only doors that have them load the rotation clips in Start.
			detalles_puerta_final = transform.Find("DetallesPuertaFinal").gameObject;
		}
		//guardar referencia a detalles global si es que existe
		if(transform.Find("DetallesPuertaGlobal"))
		{
			detalles_puerta_global = transform.Find("DetallesPuertaGlobal").gameObject;
		}
        // This runs after detalles[2] was reparented, so the shadow is also reset, ending at local
        // (0,0,-0.01) under the door rather than -0.1.
        foreach (Transform detalle in detalles)
        {
            detalle.localPosition = Vector3.zero + Vector3.back * 0.01f;
        }
	}
	
	/// <summary>
	/// Unsubscribing is required because Initializer.OnInicio is a static event; without it, the
	/// event would keep calling CheckearStatus on a destroyed door after a scene change.
	/// </summary>
	void OnDestroy()
	{
		Initializer.OnInicio -= CheckearStatus;
	}

	void Start ()
	{
		// In limbo, once global_estado[0] is 1 the door starts fully visible, whatever
		// custom_initial_alpha was set to in the inspector.
		if (ValoresGlobales.instance.current_scene_type == Initializer.type.limbo)
		{
			//nivel 1-1 completado en límbo
			if (ValoresGlobales.instance.global_estado[0] == 1)
			{
				custom_initial_alpha = 1f;
			}
		}

		// Each door gets its own AudioSource, routed through the master mixer, so its one-shots
		// overlap with other doors' sounds instead of cutting them off.
		_source = gameObject.AddComponent<AudioSource>();
		_source.outputAudioMixerGroup = AudioController.instance.master_mixer;
		//Inicializar la transparencia de esta puerta
		sprite_puerta.color = new Color(sprite_puerta.color.r, sprite_puerta.color.g, sprite_puerta.color.b, 0);
		// SetInitialColor is called after the alpha reset above and uses custom_initial_alpha for
		// the details, while it writes alpha 0 to the door sprite.
		SetInitialColor();
		if (ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
		{
			//revisar si ya empezó para que este activaddo
			//no está abierto de entrada
			if (ValoresGlobales.instance.id_puerta != id_puerta)
			{
				// In the overworld, every door except the one saved as the last exit is put into
				// its closed look at once; the exit door keeps its initial look until Salir runs.
				ToggleEstadoSprites();
			}
		}
		//inicializar audios específicos de las puertas
		personaje_enter_clip = AudioController.instance.personaje_toca_puerta;
		open_clip = AudioController.instance.open_exit_puerta;
		entrar_clip = AudioController.instance.enter_puerta;
		// Opening and exiting share the same clip from AudioController.
		salir_clip = AudioController.instance.open_exit_puerta;
		cerrar_clip = AudioController.instance.close_puerta;
		if (detalles_puerta_final)
		{
			rotacion_activa = Resources.Load("Audio/Puerta/Final/rotacion_activa", typeof(AudioClip)) as AudioClip; 
			rotacion_desactiva = Resources.Load("Audio/Puerta/Final/rotacion_desactiva", typeof(AudioClip)) as AudioClip;
		}
	}
	
	//entrar y salir
	public void OnTriggerEnter2D(Collider2D collision)
	{
		//el personaje entró al area
		if(collision.tag == "Player")
		{
			//hay que avisarle al personaje que esta en una puerta para que no resetee los controles con la luz
			Personaje.instance.inside_trigger = true;
			//para que en el update haga lo que tenga que hacer
			on_trigger = true;
			//si la puerta está abierta hay que hacer algo de lógica extra
			if(abierto)
			{
				// Earlier scale tweens are killed first, so repeated enters and exits do not stack
				// elastic tweens on the same transform.
				detalles[1].transform.DOKill();
				detalles[1].transform.DOScale(on_touch_scale, 0.5f).SetEase(Ease.InOutElastic);
				if(detalles_puerta_final)
				{
					// The rotation sound plays only while the character can move, so overlapping
					// the trigger during a cutscene turns the indicators without a sound; the exit
					// handler plays it unconditionally.
					if(Personaje.instance.puede_moverse)
					{
						_source.PlayOneShot(rotacion_activa, 0.75f);
					}
					// Tweens on Indicadores are killed before each new rotation; otherwise the 90°
					// and 45° tweens would fight when the player moves in and out quickly.
					DOTween.Kill(detalles_puerta_final.transform.Find("Indicadores"));
					//cambiar rotacion
					detalles_puerta_final.transform.Find("Indicadores").DORotate(new Vector3(0,0,90), 0.5f, RotateMode.Fast).SetEase(Ease.InOutQuart);
				}
				else
				{
					//suena el sonido de tocar la puerta
					_source.PlayOneShot(personaje_enter_clip);
				}
			}
			else if(puerta_final_completa && detalles_puerta_final)
			{
				//suena rotar la puerta
				if(Personaje.instance.puede_moverse)
				{
					_source.PlayOneShot(rotacion_activa, 0.75f);
				}
				DOTween.Kill(detalles_puerta_final.transform.Find("Indicadores"));
				//cambiar rotacion
				detalles_puerta_final.transform.Find("Indicadores").DORotate(new Vector3(0,0,90), 0.5f, RotateMode.Fast).SetEase(Ease.InOutQuart);
			}
		}
	}
	
	public void OnTriggerExit2D(Collider2D collision)
	{
		// Only the Player tag is handled; any other collider leaves inside_trigger and on_trigger
		// unchanged.
		if(collision.tag == "Player")
		{
			//no está facilidad de control exclusivamente
			Personaje.instance.inside_trigger = false;
			//no esta esperando por nada
			on_trigger = false;
			//si la puerta está abierta hay que hacer algo de lógica extra (esperar por el input, etc)
			if(abierto)
			{
				detalles[1].transform.DOKill();
				detalles[1].transform.DOScale(normal_scale, 0.5f).SetEase(Ease.InOutElastic);
				//si hay un detalle de final mostrarlo
				if(detalles_puerta_final)
				{
					//suena desrotar la puerta
					_source.PlayOneShot(rotacion_desactiva, 0.75f);
					DOTween.Kill(detalles_puerta_final.transform.Find("Indicadores"));
					//cambiar rotacion
					detalles_puerta_final.transform.Find("Indicadores").DORotate(new Vector3(0,0,45), 0.5f, RotateMode.Fast).SetEase(Ease.InOutQuart);
				}
			}
			else if(puerta_final_completa && detalles_puerta_final)
			{
				//suena desrotar la puerta
				_source.PlayOneShot(rotacion_desactiva, 0.75f);
				DOTween.Kill(detalles_puerta_final.transform.Find("Indicadores"));
				//cambiar rotacion
				detalles_puerta_final.transform.Find("Indicadores").DORotate(new Vector3(0,0,45), 0.5f, RotateMode.Fast).SetEase(Ease.InOutQuart);
			}
		}
	}
	
	//Cuando se toca la puerta de entrada hay que empezar una acción.
	public void Entrar()
	{
		// accionando is set before the coroutine starts so Update stops pulling the door toward
		// the player and cannot call Entrar a second time.
		accionando = true;
		StartCoroutine("EntrarCoroutine");
		if(ValoresGlobales.instance.current_scene_type == Initializer.type.overworld && id_puerta == -1)
		{
			// For the start door, the first character of the active scene name (from '1' to '4')
			// sets which global_estado slot becomes 1; any other first character sets nothing.
			switch (SceneManager.GetActiveScene().name[0])
			{
				case '1': 
					ValoresGlobales.instance.global_estado[0] = 1;
					break;
				case '2': 
					ValoresGlobales.instance.global_estado[1] = 1;
					break;
				case '3': 
					ValoresGlobales.instance.global_estado[2] = 1;
					break;
				case '4': 
					ValoresGlobales.instance.global_estado[3] = 1;
					break;
			}
		}
	}
	
	//Coroutine donde se anima a la puerta, se mueve la cámara y se hace el cambio de escena.
	IEnumerator EntrarCoroutine()
	{
		//hay que pausar la cámara para ordenarle que suba y haga zoom out con tweens pero sin alterar su current_target
		CameraController.instance.PauseFollow();
		// The FocusController is turned off so focusing does not move the camera while it is being
		// tweened here; ConfiguracionParaMantenerAbierta turns it back on.
		GetComponent<FocusController>().habilitado = false;
		//no puede moverse el personaje ahora
		Personaje.instance.NoPuedeMoverse();
		//corregir la posición para que el personaje quede mirando como corresponde
		Vector3 pos_final_personaje = transform.position;
		// The character snaps to the door centre at z 0, and the camera follows to the same x and
		// y but keeps its own depth.
		pos_final_personaje.z = 0;
		Personaje.instance.transform.DOMove(pos_final_personaje, 0.25f); 
		//corregir posición final de la cámara de profundidad
		Vector3 pos_final_camera = pos_final_personaje;
		pos_final_camera.z = Controlador.instance.main_camera.transform.position.z;
		// Camera tweens are killed so a follow or zoom tween still running cannot override this
		// move.
		Controlador.instance.main_camera.DOKill();
		Controlador.instance.main_camera.transform.DOMove(pos_final_camera, 0.25f);
		Controlador.instance.main_camera.DOOrthoSize(20,0.5f);
		//animar la puerta (se abre el portal)
		_puerta.DOMove(posicion_inicial_puerta + _puerta.up * (full_abierto_value + 1f), 0.5f);
		// scale_reference drops to 0.01 over 3 s, which is longer than the rest of the sequence,
		// so it is still shrinking when the scene changes.
		DOTween.To(()=> SelectorColoresBase.instance.scale_reference, x=> SelectorColoresBase.instance.scale_reference = x, 0.01f, 3.0f);
		yield return new WaitForSeconds(0.5f);
		//se quiere cerrar la puerta hacia la profundidad (deslizarse abajo)
		_puerta.DOMove(posicion_inicial_puerta, 0.5f).SetEase(Ease.InCirc);
		// The transition value goes from 0 to 1 here; SalirCoroutine later takes it from 1 to 2.
		TransitionController.instance.ChangeValueContinuous(0f, 1f, Ease.InCubic);
		yield return new WaitForSeconds(0.5f);
		//se cierra la puerta, la cámara avanza y suena el sonido correspondiente, y finalmente se corrige bool abierto = false
		AudioController.instance.PlayOneShot(entrar_clip);
		Controlador.instance.main_camera.DOOrthoSize(18, 2);
		Choque();
		// abierto is cleared before the 2 s wait so Update stops moving the door while the camera
		// zooms in.
		accionando = false;
		abierto = false;
		yield return new WaitForSeconds(2.0f);
		//hay que realizar algún ajuste de escena específico
		if(puerta_objetivo)
		{
			/* En este caso no hay espera porque no hay transición */
			//llamar salida de otra puerta directamente
			puerta_objetivo.Salir();
		}
		else
		{
			//durante un segundo, varía dependiendo del tipo de escena
			if(ValoresGlobales.instance.current_scene_type == Initializer.type.limbo)
			{
				//simulamos una luz blanca que se pone gris
				Controlador.instance.main_camera.DOColor(new Color(0.9f, 0.9f, 0.9f), 1.0f);
				sprite_puerta.DOColor(new Color(0.9f, 0.9f, 0.9f), 1.0f);
				// Every detail fades to black, including the last entry of detalles, which the
				// closed-colour loop in TogglePuertaBasica skips outside limbo.
				for(int i = 0; i < detalles.Length; i++)
				{
					detalles[i].GetComponent<SpriteRenderer>().DOColor(Color.black, 1.0f);
				}
				yield return new WaitForSeconds(1.0f);
			}
			else if(ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
			{
				//factor fondo negro
				if(id_puerta == -1)
				{
					//simulamos una luz negra que se pone blanca
					Controlador.instance.main_camera.DOColor(new Color(0f, 0f, 0f), 1.0f);
					sprite_puerta.DOColor(new Color(0f, 0f, 0f), 1.0f);
					//cambia el color de los detalles de la puerta a blancos
					for(int i = 0; i < detalles.Length; i++)
					{
						detalles[i].GetComponent<SpriteRenderer>().DOColor(Color.white, 1.0f);
					}
					yield return new WaitForSeconds(1.0f);
				}
			}
			//recargar escena
			CambiarDeEscena();
		}
	}
	/// <summary>
	/// Closes the door at once with no animation: it hides the sprite, puts the door back at depth
	/// 1, clears the final-complete flag and updates the detail colours to match.
	/// </summary>
	public void SalirDiscrete()
	{
		sprite_puerta.color = new Color(sprite_puerta.color.r, sprite_puerta.color.g, sprite_puerta.color.b, 0);
		posicion_inicial_puerta.z = 1;
		_puerta.position = posicion_inicial_puerta;
		back_puerta.SetActive(false);
		abierto = false;
		accionando = false;
		puerta_final_completa = false;
		// This must run after abierto and puerta_final_completa are cleared, because
		// ToggleEstadoSprites reads both to choose the colours.
		ToggleEstadoSprites();
	}
	//Cuando se llama esta puerta debe no estar abierta y cambiar el estado a abierta
	public void Salir()
	{
		// accionando stays true for the whole exit sequence and is cleared near the end of
		// SalirCoroutine, so Update does not pull on the door while it animates.
		accionando = true;
		//comienza el fade, ahora se ve la puerta
		Color tmp_color = sprite_puerta.color;
		tmp_color.a = 1;
		sprite_puerta.color = tmp_color;
		// At -4 the door is drawn in front of the character, who is placed at -8 and then -2 later
		// on.
		posicion_inicial_puerta.z = -4;
		_puerta.position = posicion_inicial_puerta;
		StartCoroutine("SalirCoroutine");
	}

	IEnumerator SalirCoroutine()
	{
		//setear referencia para no escribirlo tanto
		Camera _camera = Controlador.instance.main_camera;
		//avisarle al personaje que comienzan las partículas
		Personaje.instance.ShowParticulas();
		//avisarle a la cámara que resuma el seguimiento del personaje
		CameraController.instance.ResumeFollow();
		//los permisos otorgados por salir
		abierto = true;
		// abierto is set to true before ToggleEstadoSprites so the details take their open colours
		// and TogglePuertaBasica schedules ShowBack.
		ToggleEstadoSprites();
		back_puerta.SetActive(true);
		TransitionController.instance.ChangeValueContinuous(1f, 2f, Ease.OutCubic);
		// SelectorColoresBase.instance is checked here, but the scale_reference tween a few lines
		// below uses it without this check.
		if(SelectorColoresBase.instance)
		{
			//por si antes el cambio daba la sensacion de no estar terminado, intenta hacerlo antes.
			if(ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
			{
				//En demo todas las puertas deben ser keep_open y por el modo en que previa el tema de las opciones de mapas, pregunta primero id != -1 (id_lobby) en lugar de ambas al mismo tiempo.
				if(mantener_abierta)
				{	
					SelectorColoresBase.instance.CambiarPaleta(id_puerta);
				}
			}
			else if(ValoresGlobales.instance.current_scene_type == Initializer.type.level)
			{	
				SelectorColoresBase.instance.CambiarPaleta(id_puerta);
			}
		}
		//para que quede mas grande y sienta mas el abrir la puerta
		_source.PlayOneShot(salir_clip);
		Choque();
		//la puerta debe salir hacia delante
		_puerta.DOMove(posicion_inicial_puerta + _puerta.up * 2, 1.0f);
		//la cámara debe hacer zoom out de golpe
		_camera.DOKill();
		_camera.DOOrthoSize(20, 0.5f);
		DOTween.To(()=> SelectorColoresBase.instance.scale_reference, x=> SelectorColoresBase.instance.scale_reference = x, 0.2f, 1.0f);
		// 1.1 s gives the 1 s forward move of the door time to finish before it is closed or left
		// open.
		yield return new WaitForSeconds(1.1f);
		if(mantener_abierta)
		{
			//corregir escala final
			detalles[1].DOScale(on_touch_scale, 0.5f);
			ConfiguracionParaMantenerAbierta();
		}
		else
		{
			//se quiere cerrar la puerta hacia la profundidad (deslizarse abajo)
			_puerta.DOMove(posicion_inicial_puerta, 0.5f).SetEase(Ease.InCirc);
			//corregir posición final del personaje y de la cámara de profundidad
			Vector3 pos_final_personaje = transform.position;
			// The character is placed at depth -8, in front of the door at -4, while the door
			// slides closed, and is moved back to -2 once the door returns to depth 1.
			pos_final_personaje.z = -8;
			Personaje.instance.transform.position = pos_final_personaje;
			//revæisar tiempos aca, el personaje es quien frena el tiempo de la cámara mediante puede_moverse, por eso es el tiempo de este script.
			yield return new WaitForSeconds(0.5f);
			//se quiere cerrar la fade de la puerta (quedar negra completamente)
			sprite_puerta.DOFade(0, 0.5f);
			//la puerta vuelve a la posicion que correspondería al cerrar la puerta.
			posicion_inicial_puerta.z = 1;
			_puerta.position = posicion_inicial_puerta;
			//mover la figura del personaje 
			pos_final_personaje.z = -2;
			Personaje.instance.transform.position = pos_final_personaje;
			//empieza el Fade de cerrar la puerta
			_source.PlayOneShot(cerrar_clip);
			Choque();
			//Si debe mostrar el progreso del limbo (por estar abiertas puertas que generan algo)
			if(showing_progress_limbo)
			{
				// The highest global_estado flag that is set picks the limbo background; slot 3
				// takes priority over 2 and 1, and 0 is used when none of them is set.
				if(ValoresGlobales.instance.global_estado[3] == 1)
				{
					//en este punto ya no hay que usar ese número para indicar "IndexOfSelectedClip"
					FindObjectOfType<LimboController>().PlayBackground(3);
				}
				else if(ValoresGlobales.instance.global_estado[2] == 1)
				{
					FindObjectOfType<LimboController>().PlayBackground(2);
				}
				else if(ValoresGlobales.instance.global_estado[1] == 1)
				{
					FindObjectOfType<LimboController>().PlayBackground(1);
				}
				else
				{
					FindObjectOfType<LimboController>().PlayBackground(0);
				}
			}
			//vuelve a su posición inicial (estado cerrado)
			back_puerta.SetActive(false);
			abierto = false;
		}
		// accionando is cleared before the cinematic waits, but the character stays unable to move
		// until PuedeMoverse at the very end.
		accionando = false;
		//Debe mostrar el indicador de puerta completada
		if(mostrando_indicador_completado)
		{
			//cambiarle el zoom out a la cámara para que de la sensación de que ve todo el camino
			Controlador.instance.main_camera.DOOrthoSize(27, 3.0f);
			// MostrarIndicadorCompleto clears mostrando_indicador_completado when it is done; if
			// it never clears it, this loop never ends.
			StartCoroutine("MostrarIndicadorCompleto");
			//espera a que termine de mostrarlo
			while (mostrando_indicador_completado)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		//si está abierta esta puerta muestra su estado correcto
		if (!abierto)
		{
			ToggleEstadoSprites();
		}
		//Si debe mostrar el progreso del limbo (por estar abiertas puertas que generan algo)
		if(showing_progress_limbo)
		{
			// ShowProgressLimbo clears showing_progress_limbo only after its last wait; until then
			// the character stays frozen.
			StartCoroutine("ShowProgressLimbo");
			//espera a que termine de mostrarlo
			while (showing_progress_limbo)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		//Cuando se abre desde una zona siempre quiere esperar a los dibujos independientemente de cual sea la puerta (no está en false m, en lugar de eso la comprobacion es si tiene que abrirse o no la zona)
		if (transform.parent && transform.parent.GetComponent<ControlZona>())
		{
			// The zone is looked up again on every frame, so if the ControlZona is removed while
			// this loop runs, the wait ends instead of failing.
			if (transform.parent.GetComponent<ControlZona>().VerificarSiAbrir())
			{
				while (transform.parent.GetComponent<ControlZona>() && transform.parent.GetComponent<ControlZona>().showing_opened_zone)
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}


		if(ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
		{
			//verificar si se abrieron todas
			if (ValoresGlobales.instance.puertas_estado.Length > 0)
			{
				//recorrer el array para ver si queda alguna sin abrir
				bool abrir_last = true;
				for (int i = 0; i < ValoresGlobales.instance.puertas_estado.Length; i++)
				{
					//si alguna está en estado 0, entonces hay que abrirla en el futuro
					if (ValoresGlobales.instance.puertas_estado[i] == 0)
					{
						abrir_last = false;
						break;
					}
				}
				//si ninguna de estas puertas estaba abierta
				if (abrir_last)
				{
					//se cambia el estado de las líneas internas a completo (también su sprite previo se pone gris)
					//desabilito los comportamientos de completado pendiente de la linea y empieza a parpadear (los muevo en el siguiente wait)
					foreach (DrawLineController dlc in FindObjectsOfType<DrawLineController>())
					{
						dlc.StartCoroutine("OcultarIndicadorCompletoInvertido");
					}
					foreach (MoveOnApproach moa in FindObjectsOfType<MoveOnApproach>())
					{
						moa.enabled = false;
					}
					//sonidos de la última puerta
					AudioController.instance.PlayCompletedLoop();
					AudioClip[] completed_overworld_clips = AudioController.instance.completed_overworld_clips;
					// completed_overworld_clips needs index 0, one clip per ray from index 1
					// upward, and index 7; the ray loop indexes 1 + i, so six or more rays would
					// overlap index 7 or go past the end.
					_source.PlayOneShot(completed_overworld_clips[0]);
					//efecto de abrir la puerta global
					BloomOptimized bloom = Controlador.instance.main_camera.GetComponent<BloomOptimized>();
					// This relies on an object named exactly "PuertaInicial" that carries a
					// PuertaGlobal with global details; GameObject.Find returns null otherwise.
					PuertaGlobal puerta = GameObject.Find("PuertaInicial").GetComponent<PuertaGlobal>();
					//cinemática final
					Vector3 nueva_pos = puerta.transform.position;
					nueva_pos.z = Controlador.instance.main_camera.transform.position.z;
					Vector3 nueva_rotacion = Controlador.instance.main_camera.transform.eulerAngles;
					// Only the z angle is copied, so the camera turns to match the start door's
					// roll while keeping its x and y tilt.
					nueva_rotacion.z = puerta.transform.eulerAngles.z;
					float duracion_camara = 5;
					//velocidad de la cámara
					_camera.transform.DOMove(nueva_pos, duracion_camara).SetEase(Ease.InOutQuad);
					_camera.transform.DORotate(nueva_rotacion, duracion_camara).SetEase(Ease.InOutQuad);
					_camera.DOOrthoSize(18, duracion_camara).SetEase(Ease.InOutQuad);
					//esperar a la rotación/movimiento
					yield return new WaitForSeconds(duracion_camara);
					float duracion_por_rayo = 0.5f;
					// Each ray adds one step to the scale of child 2, so after six rays it reaches
					// 6 × 0.8333333 ≈ 5.
					float scale_step = 0.8333333f;
					float current_scale = scale_step;
					// The zoom lasts 0.5 × 6 + 1 = 4 s, which spans six rays at 0.5 s each plus a
					// one-second tail; the length is fixed and does not depend on the real number
					// of rays.
					_camera.DOOrthoSize(24, duracion_por_rayo * 6 + 1).SetEase(Ease.InOutQuad);
					for (int i = 0; i < puerta.detalles_puerta_global.transform.GetChild(1).childCount; i++)
					{
						LineRenderer _line = puerta.detalles_puerta_global.transform.GetChild(1).GetChild(i).GetComponent<LineRenderer>();
						DOTween.To(() => _line.widthMultiplier, x => _line.widthMultiplier = x, 0.35f, 1f);
						puerta.detalles_puerta_global.transform.GetChild(1).GetChild(i).GetComponent<SpriteRenderer>().DOColor(Color.white, duracion_por_rayo).SetEase(Ease.InExpo);
						//la escala va sincronizada con el sprite
						puerta.detalles_puerta_global.transform.GetChild(2).DOScale(current_scale, duracion_por_rayo).SetEase(Ease.InExpo);
						current_scale += scale_step;
						//shake: para indicar que está haciendo algo
						CameraController.instance.Shake(duracion_por_rayo);
						//sonido completado segun cuantos hay
						_source.PlayOneShot(completed_overworld_clips[1 + i]);
						yield return new WaitForSeconds(duracion_por_rayo);
					}
					//sonido final
					CameraController.instance.Shake(3f);
					// The bloom tweens are tied to the bloom object, so each restart kills the one
					// still running.
					DOTween.Kill(bloom);
					DOTween.To(() => bloom.intensity, x => bloom.intensity = x, 0.25f, 1.5f).SetTarget(bloom);
					//el gray value sirve por si era otra escena
					SelectorColoresBase.instance.grayscale_value = 1;
					//iterar sobre cada shape para que se coloreen en caso de que ninguna de las puertas del lobby activara esa escena específica.
					foreach (ShapeConColor sc in FindObjectsOfType<ShapeConColor>())
					{
						sc.SeleccionarColor();
					}
					_source.PlayOneShot(completed_overworld_clips[7]);
					yield return new WaitForSeconds(1.5f);
					DOTween.Kill(bloom);
					DOTween.To(() => bloom.intensity, x => bloom.intensity = x, 0, 0.5f).SetTarget(bloom);
					//efecto de expansion circular
					GameObject onda = Resources.Load("Prefabs/Onda", typeof(GameObject)) as GameObject;
					// Three waves start together at growing scales of 2×, 4× and 6× and last 2,
					// 2.5 and 3 s, so they read as separate rings.
					for (int i = 0; i < 3; i++)
					{
						GameObject nueva_instancia = Instantiate(onda, puerta.detalles_puerta_global.transform.GetChild(2).transform.position, puerta.detalles_puerta_global.transform.GetChild(2).transform.rotation);
						nueva_instancia.GetComponent<OndaController>().EjecutarOnda(puerta.detalles_puerta_global.transform.GetChild(2).transform.position, puerta.detalles_puerta_global.transform.GetChild(2).transform.localScale, puerta.detalles_puerta_global.transform.GetChild(2).localScale * (2f + 2f * i), 2f + 0.5f * i, Color.white);
					}
					puerta.detalles_puerta_global.transform.GetChild(2).GetComponent<SpriteRenderer>().DOFade(0, 1f);
					puerta.detalles_puerta_global.transform.GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 1f);
					for (int i = 0; i < puerta.detalles_puerta_global.transform.GetChild(1).childCount; i++)
					{
						LineRenderer _line = puerta.detalles_puerta_global.transform.GetChild(1).GetChild(i).GetComponent<LineRenderer>();
						DOTween.To(() => _line.widthMultiplier, x => _line.widthMultiplier = x, 0f, 1f);
					}
					//abrir puerta
					puerta.Abrir();

					//esperar a que finalice la animación de abrir la puerta
					yield return new WaitForSeconds(2.5f);
				}
			}
		}
		// The ortho size is compared exactly to 18, so a zoom tween that is still running toward
		// 18 gets replaced by a new 2 s tween.
		if(_camera.orthographicSize != 18)
		{
			Controlador.instance.main_camera.DOOrthoSize(18, 2.0f);
		}
		//devolver el target de la cámara al personaje y volver a seguir (desde el update)
		CameraController.instance.ChangeTarget(Personaje.instance.transform);
		CameraController.instance.ResumeFollow();
		Personaje.instance.PuedeMoverse();
	}
	
	/*En OW mostrar los indicadores de la línea solo si esta puerta es la indicada por ValoresGlobales o deberia */
	IEnumerator MostrarIndicadorCompleto()
	{
		AudioController.instance.PlayRandomLineaClip();
		// The last point is made fully transparent before the container is shown, so it can fade
		// in at the end of the sequence.
		contenedor_indicadores.transform.GetChild(0).GetChild(contenedor_indicadores.transform.GetChild(0).childCount - 1).GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		contenedor_indicadores.gameObject.SetActive(true);
		int cantidad_puntos = contenedor_indicadores.transform.GetChild(0).childCount;
		Vector3 last_pos = contenedor_indicadores.transform.GetChild(0).GetChild(contenedor_indicadores.transform.GetChild(0).childCount - 1).position;
		float duracion_minima = 12f;
		// The duration is 0.1 s per world unit from the door to the last point, but never less
		// than 12 s; a line 200 units long takes 20 s.
		float duracion_total = (transform.position - last_pos).magnitude * 0.1f;
		if (duracion_total < duracion_minima)
		{
			duracion_total = duracion_minima;
		}
		last_pos.z = Controlador.instance.main_camera.transform.position.z;
		Controlador.instance.main_camera.transform.DOMove(last_pos, duracion_total).SetEase(Ease.InOutQuad);
		// Every segment gets the same share of the time whatever its length; 12 s over 8 points is
		// 1.5 s per point.
		float duracion_unitaria = duracion_total / cantidad_puntos;
		for (int i = 0; i < cantidad_puntos; i++)
		{
			contenedor_indicadores.positionCount = i + 1;
			Vector3 next_pos = contenedor_indicadores.transform.GetChild(0).GetChild(i).position;
			// Both ends are pushed one unit deeper in z, but the loop below compares only x and y
			// through Vector2.Distance, so the depth does not affect when a segment counts as
			// done.
			next_pos.z = next_pos.z + 1;
			Vector3 previous_pos = (i == 0)? next_pos : contenedor_indicadores.transform.GetChild(0).GetChild(i-1).position;
			previous_pos.z = previous_pos.z + 1;
			// The tween writes into the local previous_pos through the lambda, and the loop below
			// reads it on each frame to draw the moving end of the line.
			DOTween.To(() => previous_pos, x => previous_pos = x, next_pos, duracion_unitaria);
			// A segment ends once the moving point is within 0.1 units of its target; the first
			// segment starts already at its target, so it is drawn straight away.
			while(Vector2.Distance(next_pos, previous_pos) > 0.1f)
			{
				contenedor_indicadores.SetPosition(i, previous_pos);
				yield return new WaitForEndOfFrame();
			}
			contenedor_indicadores.SetPosition(i, next_pos);
		}
		contenedor_indicadores.material.DOColor(new Color(0.9f, 0.9f, 0.9f), 0.5f);
		Transform first_line_point = contenedor_indicadores.transform.GetChild(0).GetChild(0);
		Transform last_line_point = contenedor_indicadores.transform.GetChild(0).GetChild(contenedor_indicadores.transform.GetChild(0).childCount - 1);
		last_line_point.GetChild(0).DOScale(1, 1f).SetEase(Ease.InQuint);
		AudioController.instance.StopLineaClip();
		yield return new WaitForSeconds(1f);

		//efecto de expansion circular
		GameObject onda = Resources.Load("Prefabs/Onda", typeof(GameObject)) as GameObject;
		for (int i = 0; i < 3; i++)
		{
			GameObject nueva_instancia = Instantiate(onda, last_line_point.position, last_line_point.rotation);
			// Three waves run from the last point at 3×, 4.5× and 6× its scale, lasting 1, 1.5 and
			// 2 s.
			nueva_instancia.GetComponent<OndaController>().EjecutarOnda(last_line_point.position, last_line_point.localScale, last_line_point.localScale * (3f + 1.5f * i), 1f + 0.5f * i, Color.white);
		}
		AudioController.instance.PlayRomboLineaClip();
		yield return new WaitForSeconds(0.5f);
		last_line_point.GetChild(0).DOScale(0.5f, 1f).SetEase(Ease.OutBack);
		first_line_point.GetComponent<SpriteRenderer>().DOColor(Color.white, 1f);
		last_line_point.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		last_line_point.GetComponent<SpriteRenderer>().DOColor(Color.white, 1f);
		contenedor_indicadores.material.DOColor(Color.white, 1f);
		yield return new WaitForSeconds(1f);
		if(indicador_ow_coleccionable)
		{
			// If the collectible linked to this door has been taken, its indicator fades, moves up
			// to the figure and then disappears; otherwise the flag is cleared at once.
			if(ValoresGlobales.instance.coleccionables_estado[index_coleccionable] == 1)
			{
				//el coleccionable asociado esta tomado
				//1. Desaparece el indicador en animacion
				indicador_ow_coleccionable.GetComponent<MoveLerpTransition>().enabled = false;
				indicador_ow_coleccionable.transform.GetChild(1).GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
				indicador_ow_coleccionable.transform.GetChild(0).GetComponent<SubirBajar>().Parar(0.5f);
				indicador_ow_coleccionable.GetComponent<Rotar>().PararRotacion(0.5f);
				indicador_ow_coleccionable.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
				yield return new WaitForSeconds(0.5f);
				//2. Sube a donde corresponde la figura
				indicador_ow_coleccionable.transform.DOLocalMove(Vector3.zero, 2f);
				// The flag is cleared before the last three steps, so SalirCoroutine goes on while
				// the indicator is still disappearing.
				mostrando_indicador_completado = false;
				yield return new WaitForSeconds(3f);
				//3. Choque de animacion y se bloquea de vuelta
				indicador_ow_coleccionable.transform.DOScale(0, 0.5f);
				yield return new WaitForSeconds(0.5f);
				GameObject prefab_onda_circular = Resources.Load("Prefabs/Detalles/OndaCircular", typeof(GameObject)) as GameObject;
				GameObject onda_circular = Instantiate(prefab_onda_circular, indicador_ow_coleccionable.transform.position, Quaternion.identity);
				onda_circular.GetComponent<OndaIndicador>().EjecutarUnaVez(true);
				indicador_ow_coleccionable.SetActive(false);
			}
			else
			{
				mostrando_indicador_completado = false;
			}
		}
		else
		{
			mostrando_indicador_completado = false;
		}
	}
	
	//Cuando te acercas termina de abrirse y te atrae de vuelta a la posicion inicial
	public void Abrir()
	{
		// Depth -4 is stored even when the door is already open, so Update and later exits always
		// use the front depth.
		posicion_inicial_puerta.z = -4;
		accionando = true;
		if(!abierto)
		{
			abierto = true;
			//muestra el color de la puerta de nuevo
			ToggleEstadoSprites();
			//si es una escena de nivel hay que mostrar el esto encima
			if(ValoresGlobales.instance.current_scene_type == Initializer.type.level)
			{
				// Opening a door inside a level starts the completion loop and sets grayscale
				// fully on.
				AudioController.instance.PlayCompletedLoop();
				//y prender el grayscale
				SelectorColoresBase.instance.grayscale_value = 1;
			}
			StartCoroutine("AbrirCoroutine");
		}
	}

	//animacion de abrir la puerta
	IEnumerator AbrirCoroutine()
	{
		//cambio su color de forma que se confunda con el fondo
		Color obj_color = Controlador.instance.current_background_color;
		// The door takes the background colour at full alpha, so it blends into the background
		// instead of disappearing.
		obj_color.a = 1;
		sprite_puerta.DOColor(obj_color, 0.5f);
		//se coloca siempre al frente cuando se abre
		_puerta.position = new Vector3(_puerta.position.x, _puerta.position.y, -4);
		//se hace mas chico para sentir que se abrió
		detalles[1].DOScale(on_open_scale, 0.5f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.5f);
		_source.PlayOneShot(open_clip);
		back_puerta.SetActive(true);
		// The step uses the door's position at this moment, so it adds one unit to wherever the
		// door already is.
		_puerta.DOMove(_puerta.position + _puerta.up * 1, 0.25f).SetEase(Ease.OutCirc);
		Choque();
		//vuelve a su tamaño normal
		yield return new WaitForSeconds(0.25f);
		detalles[1].DOScale(normal_scale, 0.5f).SetEase(Ease.InOutElastic);
		//configurar el componente de ir hacia abajo cuando se aleja
		ConfiguracionParaMantenerAbierta();
		accionando = false;
	}
	//Función que sirve para ejecutar el código necesario de que inmediatamente esta puerta debe mantenerse abierta
	public void AbrirDiscrete()
	{
		abierto = true;
		ToggleEstadoSprites();
		// The scale is set directly to normal_scale of 0.9, with no tween, so the door looks
		// settled straight away.
		detalles[1].localScale = new Vector3(1, 1, 1) * normal_scale;
		ConfiguracionParaMantenerAbierta();
	}
	//función que marca el estado de los detalles de la puerta antes de configurar la puerta cerrada
	public void ToggleEstadoSprites()
	{
		// The global and final details are toggled only when they exist; the basic toggle always
		// runs and expects detalles to have at least three entries.
		TogglePuertaBasica();
		if (detalles_puerta_global)
		{
			ToggleDetallesGlobal();
		}
		if (detalles_puerta_final)
		{
			ToggleDetallesFinal();
		}
	}
	//Estas funciones corrigen los datos internos para que el personaje o el mouse puedan interactuar con la puerta
	private void ConfiguracionParaMantenerAbierta()
	{
		// This is the only place that turns focus back on after EntrarCoroutine or Cerrar turns it
		// off.
		GetComponent<FocusController>().habilitado = true;
		//hay que fijar la posición Z de la puerta
		posicion_inicial_puerta.z = -4;
		//vector para agregar la posición al original vía transform.position
		offset_abierto = transform.up * offset_abierto_value;
	}
	//cierra la puerta si estaba abierta y deja de atender al personaje
	public void Cerrar()
	{
		accionando = true;
		if (abierto)
		{
			// The door goes back to its parent's position, including the parent's z, not to
			// posicion_inicial_puerta.
			_puerta.DOMove(_puerta.parent.position, 0.5f);
			// Cerrar scales the middle detail to 1, not to normal_scale of 0.9.
			detalles[1].DOScale(1f, 0.5f).SetEase(Ease.InOutElastic);
			abierto = false;
			ToggleEstadoSprites();
			GetComponent<FocusController>().habilitado = false;
			offset_abierto = Vector3.zero;
		}
		// accionando is cleared right after the tweens start, so Update does not wait for the
		// close animation to finish.
		accionando = false;
	}
	//toma la posición actual como inicial conservando la profundidad
	public void ResetPosicionInicial()
	{
		Vector3 nueva_posicion = transform.position;
		// Only x and y are taken from the current position; the stored depth stays, so a door
		// moved while open keeps its front depth.
		nueva_posicion.z = posicion_inicial_puerta.z;
		posicion_inicial_puerta = nueva_posicion;
	}
	public void AcomodarPorRotacion()
	{
	}
	void Update()
	{
		if (on_trigger)
		{
			if (!accionando && abierto)
			{
				//la puerta se abre más cuanto más cerca está el personaje
				float distancia = Vector2.Distance(Personaje.instance.transform.position, transform.position);
				if (distancia < ancho_ref)
				{
					// The pull target blends between fully open and the resting offset: at the
					// door centre, distance 0, the door is 2.5 units up; at distance 2 (ancho_ref)
					// it is at the resting offset; at distance 1 it is halfway between.
					Vector3 objetivo = Vector3.Lerp(posicion_inicial_puerta + _puerta.up * full_abierto_value, posicion_inicial_puerta + offset_abierto, distancia / ancho_ref);
					// The door moves 5 × deltaTime of the remaining gap each frame, an exponential
					// ease that never exactly reaches the target.
					_puerta.position += (objetivo - _puerta.position) * Time.deltaTime * 5f;
					// Entering is allowed only within ancho_ref of the door, with the game not
					// paused and the character able to move and act.
					if (!Controlador.instance.on_pause && Personaje.instance.puede_moverse && Personaje.instance.puede_accionar && Input.GetButtonDown("Action"))
					{
						accionando = true;
						Entrar();
					}
				}
			}
		}
		else if (abierto)
		{
			//vuelve de a poco a la posición de abierta
			_puerta.position += (posicion_inicial_puerta + offset_abierto - _puerta.position) * Time.deltaTime;
		}
	}
	//función de utilidad para cambiar el color de la puerta a su estado cerrado
	private void TogglePuertaBasica()
	{
		Color color_base, inverted_color;
		if (abierto)
		{
			color_base = Controlador.instance.current_background_color;
			//la hago del mismo color pero invertido
			inverted_color = new Color(1 - color_base.r, 1 - color_base.g, 1 - color_base.b, 1);
			color_base.a = 1;
			//la detalle que queda visible cuando se cierra
			detalles[2].GetComponent<SpriteRenderer>().DOColor(inverted_color, 1f);
			// The back appears half a second later, in time with the 0.5 s colour tween of the
			// door sprite.
			Invoke("ShowBack", 0.5f);
		}
		else
		{
			color_base = Controlador.instance.current_background_color;
			// Closed details are 0.25 grey on a pure black background and 0.75 grey on any other;
			// the comparison is an exact colour match.
			inverted_color = Controlador.instance.current_background_color == Color.black ? new Color(0.25f, 0.25f, 0.25f) : new Color(0.75f, 0.75f, 0.75f);
			color_base.a = 0;
			if (ValoresGlobales.instance.current_scene_type == Initializer.type.level)
			{
				detalles[2].GetComponent<SpriteRenderer>().DOColor(new Color(0.75f, 0.75f, 0.75f), 1f);
			}
			else
			{
				//esta es la que se oculta cuando se cierra la puerta
				detalles[2].GetComponent<SpriteRenderer>().DOColor(new Color(0f, 0f, 0f, 0f), 1f);
			}
			back_puerta.SetActive(false);
		}
		int cantidad;
		if (ValoresGlobales.instance.current_scene_type == Initializer.type.limbo)
		{
			//limbo necesita modificar la puerta en limbo en si dentro de detalles
			cantidad = detalles.Length;
		}
		else
		{
			// Outside limbo the last detail is left out of the colour loop because it is handled
			// on its own; in limbo every detail is recoloured, including the last one.
			cantidad = detalles.Length - 1;
		}
		for (int i = 0; i < cantidad; i++)
		{
			detalles[i].GetComponent<SpriteRenderer>().DOColor(inverted_color, 1f);
		}
		sprite_puerta.DOColor(color_base, 0.5f);
	}
	//Hace que el Back aparezca cuando sea necesario
	private void ShowBack()
	{
		back_puerta.SetActive(true);
	}
	//Función de utilidad para cambiar el color del detalle de la puerta global
	private void ToggleDetallesGlobal()
	{
		//en global en la puerta de limbo los detalles globales ya están abiertos si es que la condecion de abrir limbo completo se cumple
		bool es_comienzo_limbo_abierto_final = false;
		//estos son limbo y abierta
		if (ValoresGlobales.instance.current_scene_type == Initializer.type.limbo) 
		{
			// In limbo global_estado is read at this door's id, so an id of -1 would index out of
			// range; this path needs a door named with a number.
			if (ValoresGlobales.instance.global_estado[id_puerta] == 1)
			{
				es_comienzo_limbo_abierto_final = true;
			}
		}
		Color color_base, inverted_color;
		//si es una puerta de limbo lo coloreo como si estuviera abierto
		if (abierto || es_comienzo_limbo_abierto_final)
		{
			color_base = Controlador.instance.current_background_color;
			//la hago del mismo color pero invertido
			inverted_color = new Color(1 - color_base.r, 1 - color_base.g, 1 - color_base.b, 1);
			//full opacidad
			color_base.a = 1;
		}
		else
		{
			//color de fondo de la escena y de ese mismo color en negro pero transparente.
			color_base = Controlador.instance.current_background_color;
			inverted_color = Controlador.instance.current_background_color == Color.black ? new Color(0.25f, 0.25f, 0.25f) : new Color(0.75f, 0.75f, 0.75f);
			// The closed alpha copies the door sprite's current alpha, but color_base is never
			// applied in this method.
			color_base.a = sprite_puerta.color.a;
		}
		detalles_puerta_global.transform.GetChild(0).GetComponent<SpriteRenderer>().DOColor(inverted_color, 1f);
		for (int i = 0; i < detalles_puerta_global.transform.GetChild(1).childCount; i++)
		{
			detalles_puerta_global.transform.GetChild(1).GetChild(i).GetComponent<SpriteRenderer>().DOColor(inverted_color, 1f);
		}
	}
	//Función de utilidad para cambiar el color del detalle final de todas las puertas
	private void ToggleDetallesFinal(int cantidad_de_iconos_prendidos = 0)
	{
		Color color_base, inverted_color;
		if (abierto)
		{
			color_base = Controlador.instance.current_background_color;
			//la hago del mismo color pero invertido
			inverted_color = new Color(1 - color_base.r, 1 - color_base.g, 1 - color_base.b, 1);
			color_base.a = 1;
		}
		else
		{
			color_base = Controlador.instance.current_background_color;
			inverted_color = Controlador.instance.current_background_color == Color.black ? new Color(0.25f, 0.25f, 0.25f) : new Color(0.75f, 0.75f, 0.75f);
			color_base.a = sprite_puerta.color.a;
		}
		for (int i = 0; i < detalles_puerta_final.transform.childCount; i++)
		{
			//cuadrado y fondo central
			if (detalles_puerta_final.transform.GetChild(i).GetComponent<SpriteRenderer>())
			{
				detalles_puerta_final.transform.GetChild(i).GetComponent<SpriteRenderer>().DOColor(inverted_color, 1f);
			}
			else
			{
				//flechita independiente y posición de base de flechita dependiente (aca manejo los fondos)
				for (int j = 0; j < detalles_puerta_final.transform.GetChild(i).childCount; j++)
				{
					// Only the child at index cantidad_de_iconos_prendidos - 1 is lit; with the
					// default of 0 that index is -1, so no child is lit.
					if(j == cantidad_de_iconos_prendidos - 1)
					{
						//el ultimo del rombito 
						Color color_prendido_relativo = new Color(1 - color_base.r, 1 - color_base.g, 1 - color_base.b, 1);
						detalles_puerta_final.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().DOColor(color_prendido_relativo, 1f);
						//y el ultimo de la flechita
						detalles_puerta_final.transform.GetChild(i).GetChild(j).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().DOColor(color_prendido_relativo, 1f);
					}
					else
					{
						detalles_puerta_final.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().DOColor(inverted_color, 1f);
						//y el ultimo de la flechita
						detalles_puerta_final.transform.GetChild(i).GetChild(j).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().DOColor(inverted_color, 1f);
					}
				}
			}
		}
		if(puerta_final_completa)
		{
			// A completed final door shows all four indicators at once, so "Indicadores" must have
			// at least four children.
			for (int i = 0; i < 4; i++)
			{
				ActivarDetalleFinalDiscrete(i);
			}
		}
		else
		{
			//esto es para la escena comenzada particularmente, que en las otras se aclaran cuando la puerta se abre pero acá necesito que se abran cuando estén completadas
			for (int i = 0; i < ValoresGlobales.instance.global_estado.Length; i++)
			{
				//la puerta inicial también se abre y la primera en abrirse que está cerrada libera el efecto en sí (por eso por default debe ser 0).
				if (i == 0 || ValoresGlobales.instance.global_estado[i] == 1)
				{
					MostrarDetalleFinalApagado(i);
				}
			}
		}
	}
	//Pone un color base en todos los adicionales de una puerta
	private void SetInitialColor()
	{
		//cambio su color de forma que se confunda con el fondo
		Color color_base = Controlador.instance.current_background_color;
		// The details use the inverted background colour at custom_initial_alpha, while the door
		// sprite itself is left fully transparent at the end.
		Color inverted_color = new Color(1 - color_base.r, 1 - color_base.g, 1 - color_base.b, custom_initial_alpha);
		color_base.a = custom_initial_alpha;
		//la detalle que queda visible cuando se cierra
		for (int i = 0; i < detalles.Length; i++)
		{
			detalles[i].GetComponent<SpriteRenderer>().color = inverted_color;
		}
		//detalles globales
		if (detalles_puerta_global)
		{
			detalles_puerta_global.transform.GetChild(0).GetComponent<SpriteRenderer>().color = inverted_color;
			for (int i = 0; i < detalles_puerta_global.transform.GetChild(1).childCount; i++)
			{
				detalles_puerta_global.transform.GetChild(1).GetChild(i).GetComponent<SpriteRenderer>().color = inverted_color;
			}
		}
		//detalles finales
		if (detalles_puerta_final)
		{
			for (int i = 0; i < detalles_puerta_final.transform.childCount; i++)
			{
				//cuadrado y fondo central
				if (detalles_puerta_final.transform.GetChild(i).GetComponent<SpriteRenderer>())
				{
					detalles_puerta_final.transform.GetChild(i).GetComponent<SpriteRenderer>().color = inverted_color;
				}
				else
				{
					//flechita independiente y posición de base de flechita dependiente (aca manejo los fondos)
					for (int j = 0; j < detalles_puerta_final.transform.GetChild(i).childCount; j++)
					{
						detalles_puerta_final.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().color = inverted_color;
					}
				}
			}
		}
		color_base.a = 0;
		sprite_puerta.color = color_base;
	}
	private void OcultarTodo()
	{
		for (int i = 0; i < detalles.Length; i++)
		{
			detalles[i].GetComponent<SpriteRenderer>().DOFade(0, 1f);
		}
		if (detalles_puerta_global)
		{
			detalles_puerta_global.transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 1f);
			for (int i = 0; i < detalles_puerta_global.transform.GetChild(1).childCount; i++)
			{
				detalles_puerta_global.transform.GetChild(1).GetChild(i).GetComponent<SpriteRenderer>().DOFade(0, 1f);
			}
		}
	}
	//esta función se fija si para esta escena existe la propiedad last_saved_door y muestra el indicador de estar abierta completamente o se mantiene abierta en caso de que no.
	private void CheckearStatus()
	{
		if (ValoresGlobales.instance)
		{
			//overworld default
			if (ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
			{
				//origen inicial
				if (ValoresGlobales.instance.current_situacion == ValoresGlobales.situacion.comenzado)
				{
					//no es puerta inicial (que nunca va a estar tomada así que no hay indicadores nunca, por eso da igual la puerta activa en este caso)
					if (id_puerta !=  -1)
					{
						//por como se maneja id_puerta tambien se fija que sea la misma puerta de salida
						if (ValoresGlobales.instance.id_puerta == id_puerta)
						{
							// The exit door shows its completed line if its state is 1; for any
							// other state it only stays open.
							if (ValoresGlobales.instance.puertas_estado[id_puerta] == 1)
							{
								//estaba completada tambien antes
								mostrando_indicador_completado = true;
							}
							else
							{
								//estaba abierta
								mantener_abierta = true;
							}
							//y la guardo porque es la puerta por la que se salio
							puerta_para_salir = this;
						}
						//es una puerta en zona donde está completa y que debe mostrar indicadores
						else if (transform.parent && transform.parent.GetComponent<ControlZona>() && ValoresGlobales.instance.triggers_estado[id_puerta] == 1)
						{
							if (ValoresGlobales.instance.puertas_estado[id_puerta] != 1)
							{
								//sonido de que esta puerta fue abierta (Es en el otro momento, cuando se abre desde la zona!)
								AbrirDiscrete();
							}
							else
							{
								//ocultar la puerta visualmente porque deberia salir por ahi
								Color tmp_color = sprite_puerta.color;
								tmp_color.a = 0;
								sprite_puerta.color = tmp_color;
								Vector3 tmp_pos = _puerta.position;
								// A completed door is moved to depth 0 while hidden, in line with
								// the character's plane.
								tmp_pos.z = 0;
								_puerta.position = tmp_pos;
								//mostrar su linea directamente porque no pasa por salir
								MostrarLineaCompleta();
							}
						}
					}
				}
			}
			//limbo se debe fijar si la puerta de comienzo está abierta
			else if (ValoresGlobales.instance.current_scene_type == Initializer.type.limbo)
			{
				//en limbo es id_puerta = 0 como idea general de cambio de base
				if (ValoresGlobales.instance.global_estado[0] == 1)
				{
					//modificar el color de la puerta para prenderla un poco(una sola)
					activa = true;
					custom_initial_alpha = 1f;
					// Only the limbo door that was used to leave loads the cutscene clips; on any
					// other door ShowProgressLimbo would find them null.
					if (puerta_para_salir == this)
					{
						//activar acciones de limbo
						GetComponent<LimboDoorZone>().AbrirZonaDiscrete();
						//avisar que es para mostrar el gameplay de las otras
						showing_progress_limbo = true;
						//sonidos 
						blink = (Resources.Load("Audio/Cinematicas/Limbo Completo/blink", typeof(AudioClip)) as AudioClip);
						camera_movement = (Resources.Load("Audio/Cinematicas/Limbo Completo/camera", typeof(AudioClip)) as AudioClip);
						flashlight = (Resources.Load("Audio/Cinematicas/Limbo Completo/flashlight", typeof(AudioClip)) as AudioClip);
						// The flash, hide and rotation clips load only when global_estado[3] is 1,
						// and only that case reaches the final branch that uses them.
						if (ValoresGlobales.instance.global_estado[3] == 1)
						{
							//se cargan mas audios/efectos para el limbo con final completo
							flash_0 = (Resources.Load("Audio/Cinematicas/Limbo Final Completo/flash_0", typeof(AudioClip)) as AudioClip);
							flash_1 = (Resources.Load("Audio/Cinematicas/Limbo Final Completo/flash_1", typeof(AudioClip)) as AudioClip);
							flash_2 = (Resources.Load("Audio/Cinematicas/Limbo Final Completo/flash_2", typeof(AudioClip)) as AudioClip);
							flash_3 = (Resources.Load("Audio/Cinematicas/Limbo Final Completo/flash_3", typeof(AudioClip)) as AudioClip);
							flash_4 = (Resources.Load("Audio/Cinematicas/Limbo Final Completo/flash_4", typeof(AudioClip)) as AudioClip);
							hide = (Resources.Load("Audio/Cinematicas/Limbo Final Completo/hide", typeof(AudioClip)) as AudioClip);
							rotation = (Resources.Load("Audio/Cinematicas/Limbo Final Completo/rotation", typeof(AudioClip)) as AudioClip);
							rotation_end = (Resources.Load("Audio/Cinematicas/Limbo Final Completo/rotation_end", typeof(AudioClip)) as AudioClip);
						}
					}
					else
					{
						ToggleEstadoSprites();
						//en limbo 2-1 se cumple esto y la situacion comenzado porque aparece la puerta final extra 
						//dato a tener muy en cuenta: esto asegura que está la puerta lobby completada porque la siguiente está abierta.
						if (id_puerta != -1 && ValoresGlobales.instance.global_estado[id_puerta] == 1)
						{
							//activar acciones de limbo discrete porque es como abrirlas de vuelta pero con los detalles finales ocultos
							GetComponent<LimboDoorZone>().AbrirZonaDiscrete();
							//y cambiar los detalles finales
							GameObject.Find("PuertaFinal").GetComponent<PuertaGlobal>().ActivarDetalleFinalDiscrete(id_puerta);
						}
					}
				}
			}
		}
	}
	private void ActivarIndicadorColeccionablesDiscreto()
	{
		PuertaGlobal puerta_final = GameObject.Find("PuertaFinal").GetComponent<PuertaGlobal>();
		//por el momento son puertas harcoded
		if (id_puerta == 1)
		{
			// The discrete setup restores indicators for earlier doors: door N fills groups 1
			// through N, and each group's count is the sum of a pair of collectible slots.
			puerta_final.coleccionables1.ActivarDiscreto(ValoresGlobales.instance.coleccionables_estado[0] + ValoresGlobales.instance.coleccionables_estado[1]);
		}
		else if (id_puerta == 2)
		{
			puerta_final.coleccionables1.ActivarDiscreto(ValoresGlobales.instance.coleccionables_estado[0] + ValoresGlobales.instance.coleccionables_estado[1]);
			puerta_final.coleccionables2.ActivarDiscreto(ValoresGlobales.instance.coleccionables_estado[2] + ValoresGlobales.instance.coleccionables_estado[3]);
		}
		else if (id_puerta == 3)
		{
			puerta_final.coleccionables1.ActivarDiscreto(ValoresGlobales.instance.coleccionables_estado[0] + ValoresGlobales.instance.coleccionables_estado[1]);
			puerta_final.coleccionables2.ActivarDiscreto(ValoresGlobales.instance.coleccionables_estado[2] + ValoresGlobales.instance.coleccionables_estado[3]);
			puerta_final.coleccionables3.ActivarDiscreto(ValoresGlobales.instance.coleccionables_estado[4] + ValoresGlobales.instance.coleccionables_estado[5]);
		}
	}
	private void ActivarIndicadorColeccionablesContinuo()
	{
		PuertaGlobal puerta_final = GameObject.Find("PuertaFinal").GetComponent<PuertaGlobal>();
		//por el momento son puertas harcoded
		if (id_puerta == 0)
		{
			// The continuous setup animates only the group of the door just finished, so door 0
			// uses slots 0 and 1 and door 3 uses slots 6 and 7.
			puerta_final.coleccionables1.ActivarContinuo(ValoresGlobales.instance.coleccionables_estado[0] + ValoresGlobales.instance.coleccionables_estado[1]);
		}
		else if (id_puerta == 1)
		{
			puerta_final.coleccionables2.ActivarContinuo(ValoresGlobales.instance.coleccionables_estado[2] + ValoresGlobales.instance.coleccionables_estado[3]);
		}
		else if (id_puerta == 2)
		{
			puerta_final.coleccionables3.ActivarContinuo(ValoresGlobales.instance.coleccionables_estado[4] + ValoresGlobales.instance.coleccionables_estado[5]);
		}
		else if (id_puerta == 3)
		{
			puerta_final.coleccionables4.ActivarContinuo(ValoresGlobales.instance.coleccionables_estado[6] + ValoresGlobales.instance.coleccionables_estado[7]);
		}
	}
	//Corrutina que hace lo que tiene que hacer para mostrar el update en esta puerta
	IEnumerator ShowProgressLimbo()
	{
		Camera _camera = Controlador.instance.main_camera;
		BloomOptimized bloom = _camera.GetComponent<BloomOptimized>();
		PuertaGlobal puerta_final = GameObject.Find("PuertaFinal").GetComponent<PuertaGlobal>();
		Vector3 posicion_detalle = puerta_final.GetDetalleFinalPos(id_puerta);
		ActivarIndicadorColeccionablesDiscreto();
		//mover la cámara encandilándose repentinamente y enfocándose en lo necesario con un moment of bliss al final
		//cinemática final
		Vector3 nueva_pos = posicion_detalle;
		nueva_pos.z = Controlador.instance.main_camera.transform.position.z;
		//Avisar a la camara que deje de seguir al personaje
		CameraController.instance.PauseFollow();
		// The camera moves for exactly the length of the clip, so sound and movement finish
		// together.
		float duracion = camera_movement.length;
		//velocidad de la cámara
		_source.PlayOneShot(camera_movement);
		_camera.transform.DOMove(nueva_pos, duracion).SetEase(Ease.InOutQuart);
		//este componente en esta puerta se utiliza para hacer destellar las líneas del Limbo
		LimboDoorZone ldz = GetComponent<LimboDoorZone>();
		//mostrar todas las líneas de la zona
		ldz.MostrarLineasZona(true);
		_camera.DOOrthoSize(27, duracion);
		//esperar a que el componente LimboDoorZone en este momento esté destellando
		yield return new WaitWhile(() => ldz.cantidad_de_lineas_mostrando > 0);
		//ocultar las líneas aquí directamente
		ldz.MostrarLineasZona(false);
		//wait for the animation of the camera (toma zoom menos hay que esperar por las animaciones y todo lo demás esta bien sincronizado)
		yield return new WaitForSeconds(1f);
		//la camara retrocede mientras la luz de los destellos da blanco
		_camera.DOOrthoSize(18, 5.0f);
		_source.PlayOneShot(flashlight);
		//aumentar bloom 2
		DOTween.Kill(bloom);
		DOTween.To(() => bloom.intensity, x => bloom.intensity = x, 2f, 3f).SetTarget(bloom);
		//hacer destellar los pequeñitos
		DestelloConLineas destellos = GameObject.Find("Destellos").GetComponent<DestelloConLineas>();
		destellos.EjecutarEfecto(posicion_detalle);
		//y destellar el detalle de la puerta
		puerta_final.blink = blink;
		puerta_final.StartCoroutine("ActivarDetalleFinalCoroutine", id_puerta);
		//esperar un segundo a apagarlos y mientras vuelve a la otra luz
		yield return new WaitForSeconds(2.0f);
		destellos.OcultarEfecto();
		yield return new WaitForSeconds(1f);
		ActivarIndicadorColeccionablesContinuo();
		//reducir bloom otra vez
		DOTween.Kill(bloom);
		DOTween.To(() => bloom.intensity, x => bloom.intensity = x, 0f, 3f).SetTarget(bloom);
		//encontrar el id para saber si hay alguna más
		//si falta alguna debe explorarse a esa puerta
		int next_door_to_open = -1;
		// The first global_estado slot still at 0 picks the next door, and it must be named
		// "Puerta" followed by that index.
		for (int i = 0; i < ValoresGlobales.instance.global_estado.Length; i++) 
		{
			if (ValoresGlobales.instance.global_estado[i] == 0)
			{
				next_door_to_open = i;
				break;
			}
		}
		if (next_door_to_open != -1)
		{
			PuertaGlobal proxima_puerta = GameObject.Find("Puerta" + next_door_to_open).GetComponent<PuertaGlobal>();
			puerta_final.MostrarDetalleFinalApagado(proxima_puerta.id_puerta);
			yield return new WaitForSeconds(0.5f);
			//cámara cambia de objetivo y se mueve hacia la otra puerta futura a abrir
			nueva_pos = proxima_puerta.transform.position;
			nueva_pos.z = Controlador.instance.main_camera.transform.position.z;
			duracion = camera_movement.length;
			_source.PlayOneShot(camera_movement);
			_camera.transform.DOKill();
			_camera.transform.DOMove(nueva_pos, duracion).SetEase(Ease.InOutQuart);
			//esperar a que termine de moverse la cámara
			yield return new WaitForSeconds(duracion);
			//abrir puerta
			proxima_puerta.Abrir();
			yield return new WaitForSeconds(2f);
			//mostrar lineas en la zona limbo (abrir la zona del limbo discreto)
			LimboDoorZone lz = proxima_puerta.GetComponent<LimboDoorZone>();
			//mostrar líneas aclarándose y con animación de destellos
			lz.AbrirZonaLimbo(true);
			//mientras destellan las líneas, espera
			while (lz.abriendo)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			yield return new WaitForSeconds(2f);
			//todos los destellan juntos y la inital explota al final
			Transform glow_final = GameObject.Find("GlowFinal").transform;
			GameObject onda = Resources.Load("Prefabs/Onda", typeof(GameObject)) as GameObject;
			//cámara vuelve atrás no muy lejos de la puerta final y después destella esta, apagando la visibilidad de todo.
			PuertaGlobal proxima_puerta = puerta_final;
			//cinemática final
			nueva_pos = proxima_puerta.transform.position;
			nueva_pos.z = Controlador.instance.main_camera.transform.position.z;
			duracion = 5f;
			_camera.transform.DOKill();
			_camera.DOOrthoSize(14, duracion);
			_camera.transform.DOMove(nueva_pos, duracion).SetEase(Ease.InOutQuart);
			Transform indicadores = proxima_puerta.detalles_puerta_final.transform.Find("Indicadores");
			Transform[] rombos = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				// Each diamond sits four levels below its indicator, the same depth used by
				// ActivarDetalleFinalDiscrete.
				rombos[i] = indicadores.GetChild(i).GetChild(0).GetChild(0).GetChild(0);
			}
			//esperar a que termine de moverse la cámara
			yield return new WaitForSeconds(duracion);
			//esto desabilita el code del componente, el objeto parece que todavía perdura
			puerta_final.coleccionables1.Stop();
			puerta_final.coleccionables2.Stop();
			puerta_final.coleccionables3.Stop();
			puerta_final.coleccionables4.Stop();


			//bajar la intensidad del sello de limbo
			_source.PlayOneShot(hide);
			DOTween.To(() => SelectorColoresBase.instance.scale_reference, x => SelectorColoresBase.instance.scale_reference = x, 0, hide.length);
			FindObjectOfType<LimboController>().ChangeCutoffValue(0, 3);
			yield return new WaitForSeconds(2);
			//rotar los rombitos para hacer su apagado sonoro
			_source.PlayOneShot(rotation);
			indicadores.DORotate(new Vector3(0, 0, 0), rotation.length, RotateMode.Fast).SetEase(Ease.InQuart);
			yield return new WaitForSeconds(rotation.length);
			//sonido final, luz de bueno y onda centrada en PuertaFinal
			_source.PlayOneShot(rotation_end);
			CameraController.instance.Shake(1);
			DOTween.Kill(bloom);
			DOTween.To(() => bloom.intensity, x => bloom.intensity = x, 2, 3).SetTarget(bloom);
			yield return new WaitForSeconds(1);
			//moverlo apenas por encima del plano 0 para que pueda verse durante el movimiento
			Vector3 pos = puerta_final.transform.position;
			pos.z = rombos[0].position.z;
			//destellar el indicador medio gigante
			glow_final.GetChild(0).DOScale(5, 3f).SetEase(Ease.InQuart);
			float duracion_destellos = .75f;
			for (int i = 0; i < 4; i++)
			{
				//instanciar unos gigantes blancos y choque
				GameObject nueva_onda = Instantiate(onda, rombos[i].position, rombos[i].rotation);
				nueva_onda.GetComponent<OndaController>().EjecutarOnda(rombos[i].position, rombos[i].localScale, rombos[i].localScale * 6, 2f, Color.white);
				CameraController.instance.Shake(duracion_destellos);
				// The diamonds use flash_0 to flash_3 in order, and flash_4 plays once after them
				// for the large closing waves.
				_source.PlayOneShot((i == 0) ? flash_0 : ((i == 1) ? flash_1 : ((i == 2) ? flash_2 : flash_3)));
				//despues de un segundo hacer otra igual pero mas grande y durante más tiempo
				yield return new WaitForSeconds(duracion_destellos);
			}
			//al final haces una mucho mucho mas grande y te vas
			_source.PlayOneShot(flash_4);
			for (int i = 0; i < 3; i++)
			{
				//instanciar unos gigantes blancos y choque
				GameObject nueva_onda = Instantiate(onda, glow_final.GetChild(0).position, glow_final.GetChild(0).rotation);
				nueva_onda.GetComponent<OndaController>().EjecutarOnda(glow_final.GetChild(0).position, glow_final.GetChild(0).localScale, glow_final.GetChild(0).localScale * (5f + 1.5f * i), 2f + 1.5f * i, Color.white);
			}
			glow_final.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 1f);
			glow_final.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 1f);
			//abrir puerta final
			proxima_puerta.Abrir();
			//sacarle el zoom para mostrarse menos
			_camera.DOOrthoSize(27, 2.0f).SetEase(Ease.OutQuart);
			GameObject.Find("Solidos").transform.GetChild(0).gameObject.SetActive(false);
			GameObject.Find("RandomShapes").transform.GetChild(1).gameObject.SetActive(false);
			//borrar todo lo del limbo
			DOTween.Kill(bloom);
			DOTween.To(() => bloom.intensity, x => bloom.intensity = x, 0, 3).SetTarget(bloom);
			yield return new WaitForSeconds(2);
			for (int i = 0; i < 4; i++)
			{
				//hago el fade y desactivo las líneas 
				GameObject.Find("Puerta" + i).GetComponent<PuertaGlobal>().OcultarTodo();
			}
			CameraController.instance.Shake(2);
			yield return new WaitForSeconds(2);
			//rotación final y ta bueno
			indicadores.DORotate(new Vector3(0, 0, 45), 3f, RotateMode.Fast).SetEase(Ease.OutQuart);
			// 5000 over 10 s is the end state of the limbo cutoff after the final door opens.
			FindObjectOfType<LimboController>().ChangeCutoffValue(5000, 10);
			SelectorColoresBase.instance.scale_reference = 0.2f;
		}
		yield return new WaitForSeconds(1.5f);
		//Avisar a la camara que vuelva a empezar a seguir al personaje
		CameraController.instance.ResumeFollow();
		//termina en false de vuelta para indicar que no se está mostrando nada
		showing_progress_limbo = false;
	}
	//Muestra el detalle de final apagado de una puerta por medio de su id feo
	public void MostrarDetalleFinalApagado(int id)
	{
		Transform indicadores = detalles_puerta_final.transform.Find("Indicadores");
		indicadores.GetChild(id).GetComponent<SpriteRenderer>().DOKill();
		indicadores.GetChild(id).GetComponent<SpriteRenderer>().DOColor(Color.white, 0.5f);
		indicadores.GetChild(id).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().DOKill();
		indicadores.GetChild(id).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().DOColor(Color.white, 0.5f);
	}
	//Coroutine para comenzar a mostrar la flechita
	IEnumerator ActivarDetalleFinalCoroutine(int id)
	{
		Transform indicadores = detalles_puerta_final.transform.Find("Indicadores");
		indicadores.GetChild(id).GetChild(0).GetChild(0).GetChild(0).DOScale(1, 1f).SetEase(Ease.InQuart);
		GameObject onda = Resources.Load("Prefabs/Onda", typeof(GameObject)) as GameObject;
		yield return new WaitForSeconds(1);
		_source.PlayOneShot(blink);
		//instanciar unos gigantes blancos y choque
		GameObject nueva_onda = Instantiate(onda, indicadores.GetChild(id).GetChild(0).position, indicadores.GetChild(id).GetChild(0).rotation);
		nueva_onda.GetComponent<OndaController>().EjecutarOnda(indicadores.GetChild(id).GetChild(0).position, indicadores.GetChild(id).localScale, indicadores.GetChild(id).localScale * 6, 2f, Color.white);
	}
	//En discrete sirve para modificar en todas las puertas
	private void ActivarDetalleFinalDiscrete(int id)
	{
		Transform indicadores = detalles_puerta_final.transform.Find("Indicadores");
		indicadores.GetChild(id).GetChild(0).GetChild(0).GetChild(0).DOScale(1, 1f).SetEase(Ease.InQuart);
	}
	public Vector3 GetDetalleFinalPos(int id)
	{
		Transform indicadores = detalles_puerta_final.transform.Find("Indicadores");
		return indicadores.GetChild(id).GetChild(0).GetChild(0).position;
	}
	private void MostrarLineaCompleta()
	{
		if (indicador_ow_coleccionable && ValoresGlobales.instance.coleccionables_estado[index_coleccionable] == 1)
		{
			indicador_ow_coleccionable.SetActive(false);
		}
		//mostrar contenedor
		contenedor_indicadores.gameObject.SetActive(true);
		//hacer que sus puntos negros coincidan exactamente
		contenedor_indicadores.positionCount = contenedor_indicadores.transform.GetChild(0).childCount;
		for (int i = 0; i < contenedor_indicadores.positionCount; i++)
		{
			contenedor_indicadores.SetPosition(i, contenedor_indicadores.transform.GetChild(0).GetChild(i).position);
		}
		//mostrar ultimo y el primero
		contenedor_indicadores.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
		contenedor_indicadores.transform.GetChild(0).GetChild(contenedor_indicadores.transform.GetChild(0).childCount - 1).GetComponent<SpriteRenderer>().color = Color.white;
		contenedor_indicadores.transform.GetChild(0).GetChild(contenedor_indicadores.transform.GetChild(0).childCount - 1).GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1f);
		//hacer que se vea la línea del centro que debe estar encendida
		contenedor_indicadores.material.color = Color.white;
	}

	private void Choque()
	{
		//sacudir la camara
		CameraController.instance.Shake(0.5f);
		foreach (ParticleSystem particulas in particulas_cerrar)
		{
			// The particles are placed 0.1 units in front of the back of the door so they are
			// drawn over it wherever it is.
			particulas.transform.position = new Vector3(particulas.transform.position.x, particulas.transform.position.y, back_puerta.transform.position.z - 0.1f);
			particulas.Clear();
			particulas.Play();
		}
	}
	private void CambiarDeEscena()
	{
		int dest_index = 0;
		if (ValoresGlobales.instance)
		{
			if (ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
			{
				//lobby
				if (id_puerta == -1)
				{
					if (ValoresGlobales.instance.is_demo)
					{
						// From the start door the demo goes to build index 8 and the full game to
						// index 1.
						dest_index = 8;
					}
					else
					{
						//el resto toma el + 1 del indice catálogo
						dest_index = 1;
					}
				}
				else
				{
					//JUSTO ANTES DE LEER EL SIGUIENTE: Guardar el estado actual de puerta y posición para continuar desde ese momento y puerta.
					ValoresGlobales.instance.UpdateTipoMovimiento();
					//para empezar directamente en ese nivel
					ValoresGlobales.instance.id_puerta = id_puerta;
					// The state is saved before the scene loads so that returning puts the player
					// back at this door.
					ValoresGlobales.instance.SaveOverworldCurrentState();
					//Por organización siempre son así, empezando en 2 los niveles de OW y siendo el 1 el mapa principal
					dest_index = SceneManager.GetActiveScene().buildIndex + 1 + id_puerta;
				}
			}
			else if (ValoresGlobales.instance.current_scene_type == Initializer.type.level)
			{
				//aca guardo el hecho de que ese coleccionable ya fue tomado porque no tengo como saberlo en modo overworld.
				//debo verificar si esta puerta tenia un coleccionable y se fija si está visible, de estarlo quiere decir que ya lo tomó.
				Coleccionable coleccionable = FindObjectOfType<Coleccionable>();
				// A collectible's taken state has to be saved here, because the overworld cannot
				// find it out later.
				if (coleccionable && coleccionable.already_taken)
				{
					ValoresGlobales.instance.coleccionables_estado[coleccionable.id] = 1;
				}
				//guarda el estado actual de su datoValores
				ValoresGlobales.instance.ChangeStateDoor();
				dest_index = ValoresGlobales.instance.last_saved_level;
			}
			else if (ValoresGlobales.instance.current_scene_type == Initializer.type.limbo)
			{
				// Limbo door ids map to fixed build indices 30, 2, 9, 16 and 23; any other id
				// keeps the default of 0.
				switch (id_puerta)
				{
					//puerta inicial de la escena en caso de que no esté completa
					case -1:
						dest_index = 30;
						break;
					//puerta 1ro
					case 0:
						dest_index = 2;
						break;
					//puerta 2do
					case 1:
						dest_index = 9;
						break;
					//puerta 3ro 
					case 2:
						dest_index = 16;
						break;
					//puerta 4to
					case 3:
						dest_index = 23;
						break;
				} 
			}
		}
		SceneManager.LoadScene(dest_index);
	}
}
