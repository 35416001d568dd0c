using UnityEngine;

/// <summary>
/// Moves a door between closed (0) and open (1) over openingTime, in game time.
/// </summary>
public class DoorAnimator : MonoBehaviour
{
    public delegate void DoorHandler();

    /// <summary>
    /// Raised once each time the door becomes fully open.
    /// </summary>
    public event DoorHandler OnDoorOpen;

    [SerializeField] float openingTime = 1f;

    private float _state = 0f;
    private float _target = 0f;

    public bool IsFullOpen => _state >= 1f;
    public bool IsFullClose => _state <= 0f;

    public void OpenDoor()
    {
        _target = 1f;
    }

    public void CloseDoor()
    {
        _target = 0f;
    }

    void Update()
    {
        if (_state == _target)
            return;

        var step = openingTime > 0 ? Time.deltaTime / openingTime : 1f;

        if (_target > _state)
            _state = Mathf.Min(_state + step, _target);
        else
            _state = Mathf.Max(_state - step, _target);

        if (_state >= 1f && OnDoorOpen != null)
            OnDoorOpen.Invoke();
    }
}
