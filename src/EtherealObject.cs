/*
 * Stores the start position and local rotation in Start, so ReestablecerPosicion can tween back to
 * them over half a second and reset any MoveOnCompletedZone. UpdateTraslation tweens a relative
 * move with an out-circ ease. Start and both movement methods are virtual for subclasses.
 */
using DG.Tweening;
using UnityEngine;

public class EtherealObject : MonoBehaviour
{
	[HideInInspector]
	public bool taken;
	protected Vector3 posicion_inicial, rotacion_inicial;

	protected virtual void Start()
	{
		posicion_inicial = transform.position;
		rotacion_inicial = transform.localRotation.eulerAngles;
	}

	/// <summary>
	/// without_offset returns the raw start position; otherwise the global offset is added.
	/// </summary>
	public Vector3 GetPosicionInicial(bool without_offset = false)
	{
		if(without_offset)
			return posicion_inicial;
		return posicion_inicial + Controlador.instance.global_offset;
	}

	public virtual void ReestablecerPosicion()
	{
		Vector3 mov_traslacion = posicion_inicial;
		// Each tween starts only when the state differs, so an object already at rest gets no new
		// tween.
		if(transform.localRotation.eulerAngles != rotacion_inicial)
			transform.DORotate(rotacion_inicial, 0.5f, RotateMode.Fast);

		if(transform.position != mov_traslacion)
			transform.DOMove(mov_traslacion, 0.5f);

		if(GetComponent<MoveOnCompletedZone>())
			GetComponent<MoveOnCompletedZone>().ResetValues();
	}

	public virtual void UpdateTraslation(Vector3 traslation, float duracion)
	{
		transform.DOMove(transform.position + traslation, duracion).SetEase(Ease.OutCirc);
	}
}
