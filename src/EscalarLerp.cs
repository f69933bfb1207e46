/*
 * Scales the object down as the main camera zooms out: full start scale at ortho size 0 and zero
 * at 14 or more, so size 7 gives half scale.
 */
using UnityEngine;

public class EscalarLerp : MonoBehaviour
{
	private float max_escala;
	private Camera main;
	private float ref_orthosize = 14.00f;

	void Start()
	{
		max_escala = transform.localScale.x;
		main = Camera.main;
	}

	// Update is called once per frame
	void Update ()
	{
		transform.localScale = Vector3.Lerp(new Vector3(1f, 1f, 1f) * max_escala, Vector3.zero, main.orthographicSize / ref_orthosize);
	}
}
