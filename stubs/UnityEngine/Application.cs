// Stand-in for Unity's Application: not the engine.
namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Set by the host; false stands for the editor out of play mode.</summary>
        public static bool isPlaying { get; set; } = true;
    }
}
