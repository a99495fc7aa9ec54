/*
 * Debug helpers written as extension methods: one prints an array's length and items to the Unity
 * console, the other times repeated runs of an action.
 */
using System;
using System.Diagnostics;
using TelroDex.Tags;

namespace TelroDex
{
    public static class Log
    {
        public static void Array(this object[] array)
        {
            string str = $"Array({array.Length}){{";
            foreach (var item in array)
            {
                str += $"{item},";
            }
            // The marker lets the trailing comma be removed in one Replace. {1,2} becomes
            // "Array(2){1,2,*" and then "Array(2){1,2". For an empty array, TrimEnd removes the
            // lone marker.
            str += "*";
            str = str.Replace(",*", "").TrimEnd('*');
            str += "}";
            UnityEngine.Debug.Log(str);
        }

        public static void Efficiency(this System.Action action, int count = 1000)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            for (int i = 0; i < count; i++)
            {
                action.Invoke();
            }
            sw.Stop();
            // Prints the total milliseconds for all count runs, not the time per run.
            UnityEngine.Debug.Log(sw.ElapsedMilliseconds);
        }
    }
}
