using System;
using TelroDex.Events;
using UnityEngine;

namespace TelroDex.Example
{
    /// <summary>
    /// Uses TelroDex on the engine stand-in: an event by tag, a tween over played frames and one MathX result
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            EventCenter.Inject<string>("tween", message => Console.WriteLine("Event received: " + message));
            0f.To(10f, 1f, value => Console.WriteLine("Tweened: " + value), () => EventCenter.Invoke("tween", "tween ended"));
            while (Engine.HasCoroutines)
                Engine.PlayFrame(0.25f);
            Console.WriteLine("MathX.AngleToAngle(370) = " + MathX.AngleToAngle(370));
        }
    }
}
