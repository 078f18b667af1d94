using UnityEngine;

/// <summary>
/// Shows a Vector2 as a range between min and max in the inspector; the drawer is editor-only.
/// </summary>
public class MinMaxSliderAttribute : PropertyAttribute
{
    public float min;
    public float max;

    public MinMaxSliderAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
