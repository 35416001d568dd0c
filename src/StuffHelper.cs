using UnityEngine;

/// <summary>
/// Base of the stuff helpers, such as PreviewStuffHelper.
/// </summary>
public class StuffHelper : MonoBehaviour
{
}
