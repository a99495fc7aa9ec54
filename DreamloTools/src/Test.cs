/*
 * Sends forty add requests on start, with random scores and names built from a fixed character
 * pool.
 */
using System.Collections.Generic;
using UnityEngine;
using TelroDex.DreamloTools;
using LitJson;
public class Test : MonoBehaviour
{
    static List<string> ls = new List<string> {
        "梦","街","蓝","海","洋","荒","古","水","仙","亭","夜","舞","星","河","人",
        "寂","行","纸","鹤","天","焚"
    };
    void Start()
    {
       AddPlayer();
    }
    private void AddPlayer()
    {
        Dreamlo dreamlo = new Dreamlo();
        dreamlo.Initialize(this,"YOUR_PUBLIC_CODE","YOUR_PRIVATE_CODE");
        System.Random random = new System.Random();
        for(int i = 0; i < 40; i++)
        {

            // Scores are 0–29, because the upper bound is exclusive.
            int score = random.Next(0, 30);
            // Next yields 0–20; clamping maps 0 to 1 and 8–20 to 8, so most names are 8 characters
            // long.
            int namelength = Mathf.Clamp(random.Next(0, ls.Count), 1, 8);
            string name = "";
            for (int j = 0; j < namelength; j++)
            {
                name += ls[random.Next(0, ls.Count)];
            }
            // The callback is null, so all forty requests run at once and their results go
            // unchecked.
            dreamlo.SendAddRequest(null, name, score);
        }
    }
}
