// Stand-in for Unity's KeyCode: not the engine.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        KeypadMinus = 269,
    }
}
