/*
 * Each frame copies the parent sprite's colour onto this sprite, or only its alpha when full_color
 * is off, so the child fades along with its parent.
 */
using UnityEngine;

public class ShareParentAlpha : MonoBehaviour {

    SpriteRenderer _parent;
    SpriteRenderer this_renderer;

    public bool full_color = true;

	private void Start () {
        this_renderer = GetComponent<SpriteRenderer>();
        // The parent must carry a SpriteRenderer.
        _parent = transform.parent.gameObject.GetComponent<SpriteRenderer>();
    }
	
	private void Update () {
        if (full_color)
        {
            this_renderer.color = _parent.color;
        } else
        {
            Color color_to_be = this_renderer.color;
            color_to_be.a = _parent.color.a;

            this_renderer.color = color_to_be;
        }
	}
}
