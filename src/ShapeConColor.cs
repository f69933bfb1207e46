/*
 * Drives a sprite's colour from the palette in SelectorColoresBase: Start hides the sprite and
 * picks a colour, and LateUpdate fades it by how far it sits from the viewport centre. A shape
 * counts as in view while its larger axis offset from centre stays within scale_reference * 2.5.
 * Leaving that band disables the renderer and the also_hide_this objects, and coming back picks a
 * new colour and turns them on again. CambiarColor holds a fixed colour for a set time, after
 * which SeleccionarRandomAgain returns to palette picks, and every colour is blended toward grey
 * by the shared grayscale_value.
 */
using System.Collections;
using UnityEngine;

public class ShapeConColor : MonoBehaviour {
    SpriteRenderer _renderer;
    BoxCollider2D _collider;
    int target_color_id;
    /// <summary>
    /// Palette colour before the grey blend; target_color_para_usar holds the blended colour that
    /// LateUpdate draws.
    /// </summary>
    Color target_color;
    float value_to_scale;
    /// <summary>
    /// Last grayscale_value copied from SelectorColoresBase; LateUpdate compares against it so the
    /// drawn colour is rebuilt only when the shared value changes.
    /// </summary>
    float grayscale_value;
    public GameObject[] also_hide_this;
    public ArrayList copy_color_objects;

    Camera main_camera;

    Color target_color_para_usar;
    
    /// <summary>
    /// Starts true, so a shape first seen inside the band skips the re-entry branch, and one first
    /// seen outside it is hidden once.
    /// </summary>
    bool in_camera = true;
    public bool color_random = true;

    float max_dist = 10f;

	private void Start () {
        if (GetComponent<BoxCollider2D>())
        {
            _collider = GetComponent<BoxCollider2D>();
        }

        _renderer = GetComponent<SpriteRenderer>();
        // Transparent white, so the shape fades in from nothing through the Lerp in LateUpdate.
        _renderer.color = new Color(1, 1, 1, 0);
        _renderer.sharedMaterial = Resources.Load("Materials/Solidos") as Material;
        grayscale_value = SelectorColoresBase.instance.grayscale_value;
        copy_color_objects = new ArrayList();
        SeleccionarColor();
        main_camera = Camera.main;
    }

    public void SeleccionarColor()
    {
        if (color_random)
        {
            // The int overload of Random.Range excludes the upper bound, so ids run from 0 to 9.
            target_color_id = Random.Range(0, 10);

            Color ExColor = SelectorColoresBase.instance.GetColorById(target_color_id);

            if (_renderer)
            {
                target_color_id = Random.Range(0, 10); 

                
                target_color = SelectorColoresBase.instance.GetColorById(target_color_id);
                
            }
            else
            {
                target_color = ExColor;
            }
        }
        // The grayscale in force applies to every new colour, not only when it changes.
        target_color_para_usar = GetGrayscale(target_color, grayscale_value);
    }

    public void BlockedGlow()
    {
        SelectorColoresBase.instance.ErrorSfx();
        CambiarColor(Color.black, .5f);
    }

    public void CambiarColor(Color color, float tiempo)
    {
        // With color_random off, SeleccionarColor keeps target_color instead of drawing a new one.
        color_random = false;
        target_color_para_usar = color;
        // A later hold replaces an earlier one that has not ended yet.
        CancelInvoke("SeleccionarRandomAgain");
        // Invoke goes by name, so this string must match the method name.
        Invoke("SeleccionarRandomAgain", tiempo);
    }

    void SeleccionarRandomAgain() 
    {
        color_random = true;
        SeleccionarColor();
    }

	void LateUpdate () {
        Vector3 viewPos = main_camera.WorldToViewportPoint(transform.position);
        if (viewPos.x >= 0 && viewPos.x <= 1 &&  viewPos.y >= 0 && viewPos.y <= 1)
        {
            //Cuando estás en cámara
            float dist_x = Mathf.Abs(viewPos.x - 0.5f);
            float dist_y = Mathf.Abs(viewPos.y - 0.5f);

            // Larger axis offset from centre: viewport (0.9, 0.6) gives 0.4 and 0.1, so 0.4.
            value_to_scale = dist_x > dist_y ? dist_x : dist_y;

            if (grayscale_value != SelectorColoresBase.instance.grayscale_value)
            {
                grayscale_value = SelectorColoresBase.instance.grayscale_value;
                target_color_para_usar = GetGrayscale(target_color, grayscale_value);
            }

            Color final_color = target_color_para_usar;

            if (value_to_scale <= (SelectorColoresBase.instance.scale_reference * 2.5f))
            {
                if (!in_camera)
                {
                    SeleccionarColor();
                    in_camera = true;
                    
                    if (_collider && ControladorAroundShape.instance)
                    {
                        ControladorAroundShape.instance.Assign(_collider);
                    }
                    
                    _renderer.enabled = true;

                    if (also_hide_this != null && also_hide_this.Length > 0)
                    {
                        for (int i = 0; i < also_hide_this.Length; i++)
                        {
                            if (also_hide_this[i])
                            {
                                also_hide_this[i].SetActive(true);
                            }
                        }
                    }
                }

                if (_renderer)
                {
					// Alpha falls with the offset: with scale_reference 0.2, val is 5 and mult
					// 6.25; at offset 0.1, ln(0.635) is below 0 and clamps to 0, giving alpha 1;
					// at 0.4, ln(2.51) ≈ 0.92, giving alpha ≈ 0.08.
					float val = Mathf.Abs(1f / SelectorColoresBase.instance.scale_reference);
					float mult = val*0.25f + val;
					float scale = Mathf.Log(0.01f + mult * value_to_scale);
					scale = scale < 0 ? 0 : scale > 1 ? 1 : scale;
					final_color.a = Mathf.Lerp(1, 0, scale);

					// The step toward the target is the offset itself, so a shape right at the
					// centre (offset 0) keeps its current colour.
					_renderer.color = Color.Lerp(_renderer.color, final_color, value_to_scale);

                    // Entries must be CopyColor, or the cast throws.
                    for (int i = 0; i < copy_color_objects.Count; i++)
                    {
                        ((CopyColor)copy_color_objects[i]).SetColor(_renderer.color);
                    }
                }
            } else
            {
                if (in_camera)
                {
                    _renderer.enabled = false;

                    if (also_hide_this != null && also_hide_this.Length > 0)
                    {
                        for (int i = 0; i < also_hide_this.Length; i++)
                        {
                            if (also_hide_this[i])
                            {
                                also_hide_this[i].SetActive(false);
                            }
                        }
                    }

                    // Zero alpha, so the next fade-in starts transparent.
                    final_color.a = 0;
                    _renderer.color = final_color;
                    in_camera = false;
                }
            }
        }
	}

    public void CambiarColorPorAgarrarTarget(Color new_color, float time)
    {
        // Even mix of the current colour and the new one, made opaque; the hold lasts half a
        // second longer than time.
        Color mezclado = _renderer.color / 2 + new_color * .5f;
        mezclado.a = 1;

        CambiarColor(mezclado, .5f + time);
    }

    Color GetGrayscale(Color color, float lerp_value)
    {
        // The weights 0.3, 0.59 and 0.11 give a luminance; lerp_value 0 keeps the colour and 1
        // gives full grey. Red (1,0,0) at 0.5 becomes (0.65, 0.15, 0.15).
        Color lum_color = GetIlumColor(1);

        float value = color.r * lum_color.r + color.g * lum_color.g + color.b * lum_color.b;
        Color temp_color = new Color(value, value, value, color.a);
        
        return Color.Lerp(color, temp_color, lerp_value);
    }

    Color GetIlumColor(float factor)
    {
        float r = 0.3f * factor;
        float g = 0.59f * factor;
        float b = 0.11f * factor;

        return new Color(r, g, b, 1);
    }
}
