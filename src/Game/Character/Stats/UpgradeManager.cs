using UnityEngine;

namespace Game.Character.Stats
{
    public class UpgradeManager : MonoBehaviour
    {
        public static UpgradeManager Instance { get; private set; }

        // One background per PanelsList value, indexed by the value.
        [SerializeField]
        private GameObject[] backgrounds;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Shows the panel's background and hides the others.
        /// </summary>
        public void SwitchBackground(PanelsList panel)
        {
            for (int i = 0; i < backgrounds.Length; i++)
            {
                backgrounds[i].SetActive(i == (int)panel);
            }
        }
    }
}
