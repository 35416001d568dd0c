/*
 * Links a UI slider to the quality manager's crowd density, where the slider shows the pedestrian
 * count at start and moving it sets both pedestrian and vehicle counts.
 */
using Game.GlobalComponent.Quality;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Traffic
{
    public class TrafficSlider : MonoBehaviour
    {
        /// <summary>
        /// It is static so UpdteValue can refresh the slider from anywhere, and the last instance
        /// to wake owns it.
        /// </summary>
        public static Slider DensitySlider;


        public static void UpdteValue()
        {
            if (DensitySlider)
                DensitySlider.value = QualityManager.CountPedestrians;
        }

        void Awake()
        {
            DensitySlider = GetComponent<Slider>();
        }

        void Start()
        {
            UpdteValue();
        }
        public void ChangeDensity(float density)
        {
            // The float is truncated, so 7.9 becomes 7.
            QualityManager.SetCountPedestrians((int)density);
            QualityManager.SetCountVehicles((int)density);
        }
    }
}
