/*
 * Kills the player character on demand, by a key press or by a button that is shown only in debug
 * builds.
 */
using Game.Character.CharacterController;
using UnityEngine;

public class PlayerKiller : MonoBehaviour
{
    public GameObject KillButton;
    public KeyCode KillKey = KeyCode.KeypadMinus;

    void Awake()
    {
        if (Debug.isDebugBuild)
        {
            KillButton.SetActive(true);
        }
        else
        {
            KillButton.SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KillKey)) KillPlayer();
    }

    public void KillPlayer()
    {
        PlayerManager.Instance.PlayerAsTarget.Die();
    }
}
