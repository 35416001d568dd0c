/*
 * Turns on a number of transforms set by Force, from 0 to 1, and spins the active ones. Force maps
 * piecewise, with 0–0.8 giving 0–0.5 of the list and 0.8–1 giving the rest, and activates the
 * highest indices. Each unpaused frame, every active transform whose timer has expired gets a
 * random rotation and a new random deadline.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightingManager : MonoBehaviour
{
    [SerializeField]
    private float minRotationPeriod = 0.1f;

    [SerializeField]
    private float maxRotationPeriod = 0.5f;

    [SerializeField]
    private List<Transform> rotatables;

    private float[] periodTimes;

    private float tempTime;

    private int inverseForce;

    private int _force;
    private float _floatForce;

    /// <summary>
    /// Force 0.8 maps to half of the list. The two slopes below are 0.5/0.8 = 0.625 and 0.5/0.2 =
    /// 2.5.
    /// </summary>
    private const float _threshold = 0.8f;
    private const float _thresholdImage = 0.5f;

    private const float _leftKoef = _thresholdImage / _threshold;
    private const float _rightKoef = (1 - _thresholdImage) / (1 - _threshold);

    void Awake()
    {
        // Walking backwards lets RemoveAt drop null entries without shifting indices still to be
        // checked.
        for (int i = rotatables.Count - 1; i >= 0; i--)
        {
            if (rotatables[i] == null)
            {
                rotatables.RemoveAt(i);
            }
        }

        periodTimes = new float[rotatables.Count];
        for (int i = rotatables.Count - 1; i >= 0; i--)
        {
            // The first deadlines are absolute times of 0.1–0.5 s, so at start-up most of them are
            // already past.
            periodTimes[i] = Random.Range(minRotationPeriod, maxRotationPeriod);
        }

        // Before Force is set, Update rotates only the last index.
        inverseForce = rotatables.Count - 1;
    }

    public float Force
    {
        set
        {
            if (value > 1f)
            {
                value = 1;
            }
            else if (value < 0f)
            {
                value = 0f;
            }

            _floatForce = value;

            if (value <= _threshold)
            {
                // Example with 10 transforms and Force 0.4: 0.4 × 10 × 0.625 = 2.5, floored to 2,
                // so inverseForce is 8 and indices 8 and 9 are enabled.
                _force = Mathf.FloorToInt(value * rotatables.Count * _leftKoef);
            }
            else
            {
                // Example with 10 transforms and Force 0.9: ((0.1 × 2.5) + 0.5) × 10 = 7.5,
                // floored to 7, so indices 3 to 9 are enabled.
                _force = Mathf.FloorToInt(((value - _threshold) * _rightKoef + _thresholdImage) * rotatables.Count);
            }

            inverseForce = rotatables.Count - _force;

            bool enable;

            for (int i = rotatables.Count - 1; i >= 0; i--)
            {
                enable = i >= inverseForce;
                if (rotatables[i].gameObject.activeSelf != enable)
                {
                    rotatables[i].gameObject.SetActive(enable);
                }
            }
        }

        get
        {
            return _floatForce;
        }
    }

    private Vector3 tempRotate;

    void Update()
    {
        // Rotation stops while paused, but the timers use unscaled time, so deadlines keep passing
        // during the pause.
        if (Time.timeScale != 0)
        {   tempTime = Time.unscaledTime;
            for (int i = rotatables.Count - 1; i >= 0; i--)
            {
                // Active transforms sit at the top indices, so the loop stops at the first
                // inactive one.
                if (i < inverseForce)
                {
                    break;
                }

                    if (tempTime > periodTimes[i])
                    {
                        periodTimes[i] = tempTime + Random.Range(minRotationPeriod, maxRotationPeriod);

                        tempRotate.x = Random.Range(0f, 360f);
                        tempRotate.y = Random.Range(0f, 360f);
                        tempRotate.z = Random.Range(0f, 360f);

                        rotatables[i].eulerAngles = tempRotate;
                    }
            }
        }
    }
}
