/*
 * Shows a countdown indicator while the pet is dead and hides it otherwise, polling the PetManager
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PetSystem
{ 
    public class PetStatusUIManager : MonoBehaviour
    {
        [SerializeField]
        private PetManager petManager;
        [SerializeField]
        private GameObject Indicator;
        [SerializeField]
        private Text TextIndicator;

        private void Awake()
        {
            Indicator.SetActive(false);
        }

        void Update()
        {
            if (petManager.PetIsDead)
            {                
                // Rounds up, so 2.1 seconds shows as "3".
                TextIndicator.text = Mathf.CeilToInt(petManager.TimeToResurrection).ToString();

                // Checking activeSelf first means SetActive is called only when the state changes,
                // not on every frame.
                if (!Indicator.activeSelf)
                {
                    Indicator.SetActive(true);
                }
            }
            else
            {
                if (Indicator.activeSelf)
                {
                    Indicator.SetActive(false);
                }
            }
        }
    }
}
