using UnityEngine;

/// <summary>
/// Runs a timer for its duration in game time while enabled, then disables itself.
/// </summary>
public class SuperspeedManager : MonoBehaviour
{
    [SerializeField] float duration = 5f;

    private float _elapsed;

    /// <summary>
    /// The part of the duration that has passed, 0 to 1.
    /// </summary>
    public float TimerPercent => duration > 0 ? Mathf.Clamp01(_elapsed / duration) : 1f;

    void OnEnable()
    {
        _elapsed = 0f;
    }

    void Update()
    {
        _elapsed += Time.deltaTime;

        if (_elapsed >= duration)
            enabled = false;
    }
}
