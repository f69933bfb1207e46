/*
 * Places this sensor at once, with no tween, at global_offset plus the starting position given to
 * SetUp. MoveToObjective also adds desplazamiento, and MoveToOrigin leaves it out.
 */
using UnityEngine;
using DG.Tweening;

public class MoveOnApproachSensor : EtherealObject
{
    public bool reach_it;

    public Vector3 desplazamiento;

    public void SetUp(Vector3 new_desplazamiento, Vector3 new_posicion_inicial)
    {
        desplazamiento = new_desplazamiento;
        posicion_inicial = new_posicion_inicial;
    }

    public void MoveToObjective()
    {
        transform.position = Controlador.instance.global_offset + posicion_inicial + desplazamiento;
    }

    public void MoveToOrigin()
    {
        transform.position = Controlador.instance.global_offset + posicion_inicial;
    }
}
