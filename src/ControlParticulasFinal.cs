using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the collectibles that follow the player in the final level; EndLevelController adds each
/// one as it is released from its rhombus.
/// </summary>
public class ControlParticulasFinal : MonoBehaviour
{
    public List<SubirBajar> coleccionables_final = new List<SubirBajar>();
}
