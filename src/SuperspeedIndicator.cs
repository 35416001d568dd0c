/*
 * Drains a UI image as the manager's TimerPercent rises. For example, 0.25 gives a fill of 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperspeedIndicator : MonoBehaviour {
    [SerializeField]
    private Image image;
    public SuperspeedManager superspeedManager;

    void Update() {
        if (superspeedManager != null) {
            image.fillAmount = 1f - superspeedManager.TimerPercent;
        }
    }
}
