/*
 * Inspector attribute holding fixed min and max bounds, set once through its constructor.
 */
using UnityEngine;

/// <summary>
///  Min-max slider attribute.
/// </summary>
public class MinMaxSliderAttribute : PropertyAttribute
{
    public readonly float min;
    public readonly float max;
    public MinMaxSliderAttribute(float min_, float max_)
    {
        this.min = min_;
        this.max = max_;
    }
}
