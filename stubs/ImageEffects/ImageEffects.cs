// Stand-in of the camera image effects (renderer stand-in): Bloom, TiltShift, Antialiasing and Kino.Mirror, holding their settings; only Mirror's rotation acts.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// Bloom on the camera; nothing is drawn, the intensity is only held (src tweens it).
    public class BloomOptimized : MonoBehaviour
    {
        public float intensity = 0.75f;
    }

    /// Tilt-shift blur on the camera; only its enabled flag matters.
    public class TiltShift : MonoBehaviour { }

    /// Antialiasing on the camera; only its enabled flag matters.
    public class Antialiasing : MonoBehaviour { }
}

namespace Kino
{
    /// Kaleidoscope effect on the background ("Kali") camera. The image is not drawn; what remains is
    /// the global instance and the constant spin of its object around its z axis.
    public class Mirror : MonoBehaviour
    {
        public static Mirror instance;

        float spinSpeed;     // degrees per second
        bool spinning;

        void Awake()
        {
            instance = this;
        }

        /// Turns the object around its own z axis at velocidad degrees per second every frame while
        /// b is true; b = false stops the spin.
        public void SetConstantRotation(float velocidad, bool b)
        {
            spinSpeed = velocidad;
            spinning = b;
        }

        void Update()
        {
            if (!spinning) return;
            Vector3 e = transform.localEulerAngles;
            e.z += spinSpeed * Time.deltaTime;
            transform.localEulerAngles = e;
        }
    }
}
