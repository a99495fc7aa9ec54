// Stand-in for the online leaderboard service that Dreamlo talks to: one board in memory, served on 127.0.0.1,
// answering the requests that Dreamlo.cs sends. Start it as: LeaderboardServer PORT PUBLIC_CODE PRIVATE_CODE
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using LitJson;

namespace LeaderboardServer
{
    public static class Program
    {
        private class Entry
        {
            public string name;
            public string score;
            public string seconds;
            public string text;
            public string date;
        }

        private static readonly Dictionary<string, Entry> board = new Dictionary<string, Entry>();

        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Leaderboard stand-in listening on http://127.0.0.1:" + args[0] + "/lb/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string[] path = context.Request.RawUrl.Split('/').Skip(1).Select(Uri.UnescapeDataString).ToArray();
                string answer = Answer(path, args[1], args[2]);
                if (answer == null)
                    context.Response.StatusCode = 404;
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "Not found");
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The body that answers /lb/CODE/VERB/..., or null for a wrong code or path
        /// </summary>
        private static string Answer(string[] path, string publicCode, string privateCode)
        {
            if (path.Length < 3 || path[0] != "lb")
                return null;
            string code = path[1] + "/" + path[2] + "/" + (path.Length - 3);
            if (code == privateCode + "/add/4")
            {
                board[path[3]] = new Entry { name = path[3], score = path[4], seconds = path[5], text = path[6], date = DateTime.Now.ToString(CultureInfo.InvariantCulture) };
                return "OK";
            }
            if (code == privateCode + "/delete/1")
            {
                board.Remove(path[3]);
                return "OK";
            }
            if (code == privateCode + "/clear/0")
            {
                board.Clear();
                return "OK";
            }
            if (code == publicCode + "/json/0")
            {
                List<Entry> entries = board.Values.OrderByDescending(entry => int.Parse(entry.score)).ToList();
                return JsonMapper.ToJson(new { dreamlo = new { leaderboard = new { entry = entries } } });
            }
            if (code == publicCode + "/pipe-get/1")
                return board.TryGetValue(path[3], out Entry found) ? string.Join("|", found.name, found.score, found.seconds, found.text, found.date) : "";
            return null;
        }
    }
}
