/*
 * Removes any leftover "Main Camera" and "Interface" objects on wake, then plays a timed fade: the
 * opaque backdrop turns white and fades out while every Text fades in, then the text fades out,
 * the backdrop fades back in, and the main scene loads.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlFinalDemo : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		if(GameObject.Find("Main Camera"))
			Destroy(GameObject.Find("Main Camera"));
		if(GameObject.Find("Interface"))
			Destroy(GameObject.Find("Interface"));
	}
	
	IEnumerator Start()
	{
		GameObject.Find("fondo_opaco").GetComponent<Image>().color = Color.white;
		GameObject.Find("fondo_opaco").GetComponent<Image>().DOFade(0f, 1f);
		Text[] hijosotxt = FindObjectsOfType<Text>();

		foreach (var t in hijosotxt)
		{
			t.DOFade(1f, 2.5f);
		}
		yield return new WaitForSeconds(4);
		// Texts are queried again here, so text created after the fade-in also fades out.
		foreach (var t in FindObjectsOfType<Text>())
		{
			t.DOFade(0f, 1);
		}
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("fondo_opaco").GetComponent<Image>().DOFade(1f, 1f);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene("Niveles/0 - Main");
	}
}
