/*
 * Switches the camera to a background-only view and back. ShowBack saves the culling mask and
 * shows only layers 12 and 5. It also moves objects tagged Background onto layer 12 with a fade
 * up, and zooms and spins the mirror camera. HideBack restores the saved mask and returns the
 * backgrounds to layer 0, faded to 0.1. HideBack expects ShowBack to have run first, since only
 * ShowBack stores game_mask.
 */
using UnityEngine;
using DG.Tweening;

public class WallpaperController : MonoBehaviour {

	/// <summary>
	/// 1 &lt;&lt; 12 selects layer 12 alone, and 1 &lt;&lt; 5 selects layer 5.
	/// </summary>
	private LayerMask background_mask = 1 << 12;
	private LayerMask ui_mask = 1 << 5;
	private LayerMask game_mask;

	private float previous_ortho;

	private float velocidad = 5;

	private bool wallpaper_mode = false;

	public void ShowBack(){

		SelectorColoresBase.instance.scale_reference = 1;

		// The orthographic size is saved, set to 0, then tweened back to the saved value over
		// three seconds with a cubic ease-out.
		previous_ortho = Kino.Mirror.instance.GetComponent<Camera> ().orthographicSize;
		Kino.Mirror.instance.GetComponent<Camera> ().orthographicSize = 0;

		Kino.Mirror.instance.GetComponent<Camera> ().DOOrthoSize (previous_ortho, 3).SetEase (Ease.OutCubic);

		LayerMask visible_layers = background_mask | ui_mask;
		game_mask = GetComponent<Camera> ().cullingMask;
		GetComponent<Camera> ().cullingMask = visible_layers;
		GameObject[] _backgrounds = GameObject.FindGameObjectsWithTag ("Background");
		foreach(GameObject _bg in _backgrounds){
			_bg.layer = 12;
			// Each background fades to its own random alpha between 0.75 and 0.95 over one second.
			_bg.GetComponent<Renderer> ().material.DOFade (Random.Range (0.75f, 0.95f), 1);
		}

		velocidad = 50;
		Kino.Mirror.instance.SetConstantRotation (velocidad, true);
	}

	public void HideBack(){

		SelectorColoresBase.instance.scale_reference = 0.2f;
		GetComponent<Camera> ().cullingMask = game_mask;
		GameObject[] _backgrounds = GameObject.FindGameObjectsWithTag ("Background");
		foreach(GameObject _bg in _backgrounds){
			_bg.layer = 0;
			_bg.GetComponent<Renderer> ().material.DOFade (0.1f, 1);
		}
	}

}
