using UnityEngine;

/// <summary>
/// Inspector attribute that colours a field's background by what the field is for.
/// </summary>
public class ColorBackground : PropertyAttribute
{
    public enum ColorType
    {
        GUI,
        DebugOnly
    }

    public ColorType colorType;

    public ColorBackground(ColorType colorType)
    {
        this.colorType = colorType;
    }
}
