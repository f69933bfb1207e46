/*
 * Drives the final-level cinematic once the player enters this trigger. The camera zooms out, and
 * each push up calls MoveRhombus. MoveRhombus clears can_send_rhombus_again, and ShakeOnComplete
 * sets it again when the movement tween ends, so presses never overlap. rombo_actual counts down
 * from 4. Steps 3..0 send rhombuses near the player and shrink the circle. Negative steps jump the
 * player onto successive children of rombos_final. When no child remains, ExecuteEnding plays the
 * long credits sequence, records an ending count for the save slot and loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

public class EndLevelController : MonoBehaviour
{
	public ControlParticulasFinal cpf;

	AudioSource _source;
	AudioClip pre_jump;
	AudioClip zoomout;
	AudioClip creditos_clip;
	AudioClip[] jumps;
	AudioClip[] paths;

	CanvasGroup creditos;

	public GameObject onda;

	BloomOptimized _bloom;

	/// <summary>
	/// Decremented on every MoveRhombus call; starting at 4 makes the first press use child 3 of
	/// rombos_final.
	/// </summary>
	int rombo_actual = 4;
	/// <summary>
	/// Linear volume for the layers mixer group; Update converts it to decibels every frame.
	/// </summary>
	float volumen_inicial_layers = 0.75f;

	public Transform circle;
	public Transform rombos_final;

	/// <summary>
	/// Set on trigger entry so the up input must drop below the threshold before the first press
	/// counts; it turns the held axis into one event per press.
	/// </summary>
	bool has_to_release;

	bool ending_stage;

	bool on_trigger;
	bool changed_camera_state;

	bool can_send_rhombus_again;

	/// <summary>
	/// A quarter of the circle's scale at trigger time, taken off on each of steps 3..0; for
	/// example, a scale of 8 gives steps of 2, reaching 0.
	/// </summary>
	float step_escala_circle;

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.tag == "Player")
		{
			step_escala_circle = circle.localScale.x / 4f;
			on_trigger = true;
			can_send_rhombus_again = true;
			has_to_release = true;
		}
	}

	float volume_layers;
	ControlLuz controlLuz;

	// Use this for initialization
	void Start()
	{
		controlLuz = FindObjectOfType<ControlLuz>();
		volume_layers = volumen_inicial_layers;

		// The trigger's sprite is hidden; only its collider matters.
		GetComponent<SpriteRenderer>().enabled = false;
		_bloom = Controlador.instance.main_camera.GetComponent<BloomOptimized>();

		zoomout = Resources.Load("Audio/Cinematicas/NivelFinal/Path/zoomout", typeof(AudioClip)) as AudioClip;
		pre_jump = Resources.Load("Audio/Cinematicas/NivelFinal/SaltoFinal/pre_jump", typeof(AudioClip)) as AudioClip;

		// Clips named 0..3 are loaded in order, so an array index matches the rhombus index used
		// in MoveRhombus and ShakeOnComplete.
		jumps = new AudioClip[4];
		for(int i = 0; i < jumps.Length; i++)
		{
			jumps[i] = Resources.Load("Audio/Cinematicas/NivelFinal/SaltoFinal/" + i, typeof(AudioClip)) as AudioClip;
		}

		paths = new AudioClip[4];
		for(int i = 0; i < paths.Length; i++)
		{
			paths[i] = Resources.Load("Audio/Cinematicas/NivelFinal/Path/" + i, typeof(AudioClip)) as AudioClip;
		}

		creditos_clip = Resources.Load("Audio/Cinematicas/NivelFinal/Creditos/credits", typeof(AudioClip)) as AudioClip;

		_source = gameObject.AddComponent<AudioSource>();
		_source.outputAudioMixerGroup = AudioController.instance.master_mixer;
	}

	Transform proximo_rombo;

	private void Update()
	{
		if(!ending_stage && on_trigger)
		{
			// Runs once: pauses camera following, moves the camera to a fixed point and zooms out,
			// then straightens its rotation when the zoom tween completes.
			if(!changed_camera_state)
			{
				changed_camera_state = true;
				_source.PlayOneShot(zoomout);
				CameraController.instance.PauseFollow();
				CameraController.instance.ChangePosition(new Vector3(-60.00f, 121.5f, 0.00f), 3.00f, false);
				Controlador.instance.main_camera.DOOrthoSize(24, 5.00f).OnComplete(AcomodarRotacionCamara);

				FindObjectOfType<DarknessController>().DesactivarDarkness();
			}

			if(can_send_rhombus_again)
			{
				// Up counts as pressed above 0.5; has_to_release makes a held press fire
				// MoveRhombus only once.
				bool moving = Input.GetAxis("Vertical") > 0.5f;
				if(moving)
				{
					if(!has_to_release)
					{
						has_to_release = true;
						MoveRhombus();
					}
				}
				else
				{
					has_to_release = false;
				}
			}
		}

		// Converts linear volume to decibels, so 0.75 gives about -2.5 dB.
		AudioController.instance.mixer_layers.audioMixer.SetFloat("param_volume_layers", Mathf.Log10(volume_layers) * 20.00f);
	}

	void AcomodarRotacionCamara()
	{
		Controlador.instance.main_camera.transform.DORotate(Vector3.zero, 2.00f);
	}

	void MoveRhombus()
	{
		rombo_actual--;
		can_send_rhombus_again = false;

		// From -1 on, the player jumps: -1 targets child 0, -2 targets child 1, and so on, while
		// tmp_rombo is the rhombus just left behind, which gets dissolved.
		if(rombo_actual <= -1)
		{
			// For example, rombo_actual -2 gives tmp_valor 1 as the next target and tmp_rombo 0 as
			// the rhombus to dissolve.
			int tmp_valor = Mathf.Abs(rombo_actual) - 1;
			proximo_rombo = tmp_valor < rombos_final.childCount ? rombos_final.GetChild(tmp_valor) : null;
			int tmp_rombo = tmp_valor - 1;
			if(tmp_rombo >= 0)
			{
				// Each rhombus sums a pair of coleccionables_estado entries: rhombus 0 uses 0 and
				// 1, rhombus 1 uses 2 and 3, and so on; the sum picks how many of its collectibles
				// are released.
				int coleccionables_rombo = 0;
				if(tmp_rombo == 0)
				{
					coleccionables_rombo = ValoresGlobales.instance.coleccionables_estado[0] + ValoresGlobales.instance.coleccionables_estado[1];
				}
				else if(tmp_rombo == 1)
				{
					coleccionables_rombo = ValoresGlobales.instance.coleccionables_estado[2] + ValoresGlobales.instance.coleccionables_estado[3];
				}
				else if(tmp_rombo == 2)
				{
					coleccionables_rombo = ValoresGlobales.instance.coleccionables_estado[4] + ValoresGlobales.instance.coleccionables_estado[5];
				}
				else if(tmp_rombo == 3)
				{
					coleccionables_rombo = ValoresGlobales.instance.coleccionables_estado[6] + ValoresGlobales.instance.coleccionables_estado[7];
				}

				// Released collectibles move to the player, grow, follow the player, are
				// activated, are registered with cpf and are detached so they survive the rhombus
				// shrinking to zero; a sum other than 1 or 2 releases none.
				if(coleccionables_rombo == 1)
				{
					var des_col = rombos_final.GetChild(tmp_rombo).GetChild(1).GetChild(0);
					des_col.transform.position = Personaje.instance.transform.position;
					des_col.DOScale(1.00f, 0.50f);
					des_col.GetComponent<FollowTargetContinuous>().target = Personaje.instance.transform;
					des_col.GetChild(0).GetComponent<SubirBajar>().Activar();
					cpf.coleccionables_final.Add(des_col.GetChild(0).GetComponent<SubirBajar>());
					des_col.parent = null;
				}
				else if(coleccionables_rombo == 2)
				{
					var des_col_1 = rombos_final.GetChild(tmp_rombo).GetChild(1).GetChild(1);
					des_col_1.transform.position = Personaje.instance.transform.position;
					des_col_1.DOScale(1.00f, 0.50f);
					des_col_1.GetComponent<FollowTargetContinuous>().target = Personaje.instance.transform;
					des_col_1.GetChild(0).GetComponent<SubirBajar>().Activar();
					cpf.coleccionables_final.Add(des_col_1.GetChild(0).GetComponent<SubirBajar>());
					des_col_1.parent = null;

					var des_col_0 = rombos_final.GetChild(tmp_rombo).GetChild(1).GetChild(0);
					des_col_0.transform.position = Personaje.instance.transform.position;
					des_col_0.DOScale(1.00f, 0.50f);
					des_col_0.GetComponent<FollowTargetContinuous>().target = Personaje.instance.transform;
					des_col_0.GetChild(0).GetComponent<SubirBajar>().Activar();
					cpf.coleccionables_final.Add(des_col_0.GetChild(0).GetComponent<SubirBajar>());
					des_col_0.parent = null;
				}

				rombos_final.GetChild(tmp_rombo).GetChild(0).DOScale(0.5f, 1.5f);
				rombos_final.GetChild(tmp_rombo).DOScale(Vector3.zero, 1.50f).SetEase(Ease.InExpo);
			}

			controlLuz.HideLayers();

			if(proximo_rombo)
			{
				Vector3 limite_definido = proximo_rombo.position;
				limite_definido.z = Personaje.instance.transform.position.z;

				// Only on the first jump, the player's fifth child shrinks and player movement is
				// disabled.
				if(rombo_actual == -1) 
				{
					Personaje.instance.transform.GetChild(4).DOScale(0.25f, 2.00f).SetEase(Ease.InCubic);
					Personaje.instance.NoPuedeMoverse();
				}
				// Each jump adds 0.5 bloom and narrows the camera by 1.5; ShakeOnComplete
				// re-enables input when the move finishes.
				Personaje.instance.transform.DOMove(limite_definido, 2.00f).SetEase(Ease.InQuart).OnComplete(ShakeOnComplete);
				DOTween.To(() => _bloom.intensity, x => _bloom.intensity = x, _bloom.intensity + 0.5f, 2.00f);
				Controlador.instance.main_camera.DOOrthoSize(Controlador.instance.main_camera.orthographicSize - 1.5f, 2.00f);
			}
			else
			{
				// ending_stage stops Update's input handling, and can_send_rhombus_again stays
				// false from here on.
				ending_stage = true;
				StartCoroutine("ExecuteEnding");
			}
		}
		else
		{
			_source.PlayOneShot(paths[rombo_actual]);
			// Following is turned off so the DOMove tween below is not overridden.
			rombos_final.GetChild(rombo_actual).GetComponent<FollowTargetContinuous>().enabled = false;
			if(rombo_actual == 3)
			{
				// Rhombus 3 goes to x -60, 15 units above the player. The others land near the
				// player with up to 2 units of random horizontal jitter, stacked 3 + 4×index units
				// up; for example, index 2 ends 11 units above.
				Vector3 posicion_final = new Vector3(-60f, Personaje.instance.transform.position.y + 15.00f, Personaje.instance.transform.position.z + 1.00f);
				rombos_final.GetChild(rombo_actual).DOMove(posicion_final, 1.00f).SetEase(Ease.InQuart).OnComplete(ShakeOnComplete);
			}
			else
			{
				rombos_final.GetChild(rombo_actual).DOMove(Personaje.instance.transform.position + Vector3.right * Random.Range(-2.00f, 2.00f) + (Vector3.up * 3.00f) + rombo_actual * (Vector3.up * 4.00f), 1.00f).SetEase(Ease.InQuart).OnComplete(ShakeOnComplete);
			}
			// Kills the previous shrink so the new target is based on the current scale.
			circle.DOKill();
			circle.DOScale(circle.localScale.x - step_escala_circle, 1.00f).SetEase(Ease.InQuart);

			// At step 0, camera following resumes, the circle's "destello" child is renamed and
			// reparented to the player at zero scale, and the circle shrinks fully.
			if(rombo_actual == 0)
			{
				CameraController.instance.ResumeFollow();

				var des_col = circle.Find("destello").transform;
				des_col.name = "4-Destello";
				des_col.parent = Personaje.instance.transform;
				des_col.localScale = Vector3.zero;
				des_col.transform.localPosition = new Vector3(0.00f, 0.00f, 0.25f);
				circle.DOKill();
				circle.DOScale(0.00f, 1.00f).SetEase(Ease.InQuart);
			}
		}
	}

	/// <summary>
	/// Spawns a wave at the rhombus, shakes the camera and re-enables input. For jumps, the wave
	/// grows with the index: tmp_valor 2 scales ×19 over 3 s. Steps 3..0 use ×2 over 2 s.
	/// </summary>
	void ShakeOnComplete()
	{
		if(rombo_actual <= -1)
		{
			int tmp_valor = Mathf.Abs(rombo_actual) - 1;
			var tmp_trans = rombos_final.GetChild(tmp_valor);
			_source.PlayOneShot(jumps[tmp_valor]);
			GameObject ondita = Instantiate(onda, tmp_trans.position, Quaternion.Euler(0.00f, 0.00f, 45.00f));
			ondita.GetComponent<OndaController>().EjecutarOnda(tmp_trans.position, tmp_trans.localScale, tmp_trans.localScale * (15.00f + (2f * tmp_valor)), 2 + (0.50f * tmp_valor), Color.white);
			CameraController.instance.Shake(1.00f);
			can_send_rhombus_again = true;
		}
		else
		{
			var tmp_trans = rombos_final.GetChild(rombo_actual);
			GameObject ondita = Instantiate(onda, tmp_trans.position, Quaternion.Euler(0.00f, 0.00f, 45.00f));
			ondita.GetComponent<OndaController>().EjecutarOnda(tmp_trans.position, tmp_trans.localScale, tmp_trans.localScale * 2.00f, 2.00f, Color.white);
			if(rombo_actual == 0)
			{
				_source.PlayOneShot(pre_jump);
			}
			CameraController.instance.Shake(1.00f);
			can_send_rhombus_again = true;
		}
	}

	/// <summary>
	/// Timeline from the start: at 2.5 s, bloom and the flash shrink while the camera zooms to 50
	/// and rises; at 22.5 s, the credits music starts and ambient volume drops; at 52.5 s, the
	/// credits fade in and scroll for 100 s; at 172.5 s, everything fades to white over 50 s and
	/// the game is marked finished; at 227.5 s, the next build-index scene loads.
	/// </summary>
	IEnumerator ExecuteEnding()
	{
		Transform destello_final = Personaje.instance.transform.GetChild(4).transform;
		Personaje.instance.super_jump_available = true;
		Personaje.instance.StartMovimientoFinal(1);
		yield return new WaitForSeconds(2.50f);

		DOTween.To(() => _bloom.intensity, x => _bloom.intensity = x, 0.50f, 5.00f);
		destello_final.DOScale(Vector3.zero, 1.00f);

		Controlador.instance.main_camera.DOOrthoSize(50.00f, 12.00f);
		DOTween.To(() => CameraController.instance.offset, x => CameraController.instance.offset = x, new Vector3(0f, 20f, 0f), 12.00f);

		yield return new WaitForSeconds(20.00f);

		_source.PlayOneShot(creditos_clip);
		AudioController.instance.ModificarVolumenAmbiente(-80.00f, 5.00f);

		yield return new WaitForSeconds(30.00f);
		creditos = GameObject.Find("Interface Creditos").GetComponent<CanvasGroup>();
		creditos.DOFade(1.00f, 0.50f);
		creditos.transform.GetChild(0).GetChild(0).GetChild(0).DOLocalMoveY(2600.00f, 100.00f).SetEase(Ease.Linear);
		yield return new WaitForSeconds(120.00f);

		DOTween.To(()=> CameraController.instance.offset, x => CameraController.instance.offset = x, new Vector3(0f,0f,0f), 12.00f);
		creditos.DOFade(0.00f, 10.00f);
		FondoOpaco.instance.SetColor(Color.white);
		FondoOpaco.instance.ChangeAlpha(1.00f, 50.00f, null);
		Camera.main.DOColor(Color.white, 50.00f);

		ValoresGlobales.instance.FinishGame();
		// GetInt returns 0 for a missing key, so the first ending for a slot stores 1.
		int total = PlayerPrefs.GetInt(ValoresGlobales.instance.current_save_slot + "_end_count") + 1;
		PlayerPrefs.SetInt(ValoresGlobales.instance.current_save_slot + "_end_count", total);
		PlayerPrefs.Save();

		yield return new WaitForSeconds(55.00f);
		CameraController.instance.fast_follow = false;
		CameraController.instance.offset = Vector3.zero;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}
}
