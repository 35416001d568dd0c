using UnityEngine;

/// <summary>
/// Marks a field with a titled separator in the inspector.
/// </summary>
public class SeparatorAttribute : PropertyAttribute
{
    public readonly string title;

    public SeparatorAttribute(string title)
    {
        this.title = title;
    }
}
