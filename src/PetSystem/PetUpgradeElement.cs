/*
 * Drives one stat's upgrade button. The slider shows the stat's current level, and the button dims
 * when no upgrade point is left or the stat has no next level. It refreshes the button whenever
 * the player's upgrade points change and unsubscribes when destroyed.
 */
using Game.Character;
using Game.Character.Stats;
using UnityEngine;
using UnityEngine.UI;

namespace PetSystem
{
    public class PetUpgradeElement : MonoBehaviour
    {
        public PanelsList panel;
        public UpgradeOption stat;

        public Image ButtonImage;

        public Slider progressBar;

        private void Start()
        {
            progressBar.value = PetStatsUpgreder.GetLevel(stat);

            PlayerInfoManager.Instance.AddOnValueChangedEvent(PlayerInfoType.UpgradePoints, OnUpgradePointsChangeHandler);
        }

        private void OnUpgradePointsChangeHandler(int upgradePoints)
        {
            UpdateButtonImage();
        }

        public void Upgrade()
        {
            // The point is spent only after PetStatsUpgreder has raised the level; the slider and
            // button are then refreshed.
            if (IsCanRaise)
            {
                PetStatsUpgreder.Upgrade(stat);                

                PlayerInfoManager.UpgradePoints--;

                progressBar.value = PetStatsUpgreder.GetLevel(stat);

                UpdateButtonImage();
            }
        }

        public void SwitchButton()
        {
            UpgradeManager.Instance.SwitchBackground(panel);
        }

        public void UpdateButtonImage()
        {
            // The button is shown at 30% opacity when no upgrade is available.
            ButtonImage.color = IsCanRaise ? Color.white : new Color(1, 1, 1, 0.3f);
        }

        /// <summary>
        /// Needs at least one upgrade point and a next level in the stat's value list.
        /// </summary>
        private bool IsCanRaise { get => PlayerInfoManager.UpgradePoints >= 1 && PetStatsUpgreder.EnoughLevelForStatUping(stat); }

        private void OnEnable()
        {
            UpdateButtonImage();
        }

        private void OnDestroy()
        {
            PlayerInfoManager.Instance.RemoveOnValueChangedEvent(PlayerInfoType.UpgradePoints, OnUpgradePointsChangeHandler);
        }
    }
}
