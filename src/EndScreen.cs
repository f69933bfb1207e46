/*
 * Tweens the camera background to color, then after six seconds fades the "TheEnd" text and loads
 * the Main scene once its alpha reaches zero; F toggles fullscreen at any time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class EndScreen : MonoBehaviour
{
	private bool ocultar;
	public Color color;
	// Use this for initialization
	void Start()
	{
		DOTween.To(() => Controlador.instance.main_camera.backgroundColor, x => Controlador.instance.main_camera.backgroundColor = x, color, 2.9f);
		Invoke("Ocultar", 6.00f);
	}

	void Ocultar()
	{
		ocultar = true;
	}

	void End()
	{
		SceneManager.LoadScene("Main");
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.F))
		{
			Screen.fullScreen = !Screen.fullScreen;
		}

		if(ocultar)
		{
			if(GameObject.Find("TheEnd").GetComponent<Text>().color.a > 0)
			{
				Text t = GameObject.Find("TheEnd").GetComponent<Text>();
				// Subtracts fixedDeltaTime per frame, so at the default 0.02 the fade takes about
				// 50 frames.
				t.color -= new Color(0f, 0f, 0f, 1f) * Time.fixedDeltaTime;	
			}
			else
			{
				End();
			}
		}
	}
}
