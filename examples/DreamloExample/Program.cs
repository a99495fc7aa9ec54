using UnityEngine;

namespace TelroDex.DreamloTools.Example
{
    /// <summary>
    /// Does the engine's part for Test: creates it on a GameObject and plays frames until no coroutine is left
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            new GameObject("Test").AddComponent<Test>();
            do
            {
                Engine.PlayFrame(0.02f);
            } while (Engine.HasCoroutines);
        }
    }
}
