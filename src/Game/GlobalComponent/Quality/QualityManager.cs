/*
 * Reads and writes the pedestrian and vehicle counts as PlayerPrefs ints, each setter saving at
 * once.
 */
namespace Game.GlobalComponent.Quality
{
    /// <summary>
    /// The traffic's pedestrian and vehicle counts, saved through BaseProfile.
    /// </summary>
    public static class QualityManager
    {
        const string CountPedestriansKey = "CountPedestrians";
        const string CountVehiclesKey = "CountVehicles";
        /// <summary>
        /// Used while a key holds nothing, so both counts read 3 on a fresh profile.
        /// </summary>
        const int DefaultCount = 3;

        /// <summary>
        /// Read from PlayerPrefs on every access, so a new value shows up at once.
        /// </summary>
        public static int CountPedestrians => BaseProfile.ResolveValue<int>(CountPedestriansKey, DefaultCount);

        public static int CountVehicles => BaseProfile.ResolveValue<int>(CountVehiclesKey, DefaultCount);

        public static void SetCountPedestrians(int count)
        {
            BaseProfile.StoreValue<int>(count, CountPedestriansKey);
        }

        public static void SetCountVehicles(int count)
        {
            BaseProfile.StoreValue<int>(count, CountVehiclesKey);
        }
    }
}
