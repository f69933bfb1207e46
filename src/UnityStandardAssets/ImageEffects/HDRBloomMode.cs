/*
 * Names three bloom HDR settings as integer values zero to two.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public enum HDRBloomMode
    {
        Auto = 0,
        On = 1,
        Off = 2,
    }
}
