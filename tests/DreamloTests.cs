/*
 * Runs Dreamlo against the leaderboard server started by the class fixture, one process serving
 * every test in the class. Send and Board start a request, then call PlayAll(0.02f) before
 * returning what the callback set; a callback that never ran leaves null. The tests cover adding,
 * ordering, checking, deleting, clearing, the Test component and failing requests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using TelroDex.DreamloTools;
using UnityEngine;
using Xunit;
using static TelroDex.Tests.Support;

namespace TelroDex.Tests
{
    public class DreamloTests : IClassFixture<DreamloTests.LeaderboardService>
    {
        /// <summary>
        /// The leaderboard stand-in on a free loopback port, with DREAMLO_URL pointing at it
        /// </summary>
        public class LeaderboardService : IDisposable
        {
            private readonly Process server;

            public LeaderboardService()
            {
                // The probe only yields a free port number; stopping it lets the server process
                // bind that port itself.
                TcpListener probe = Listen();
                int port = PortOf(probe);
                probe.Stop();
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LeaderboardServer.exe");
                server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port} YOUR_PUBLIC_CODE YOUR_PRIVATE_CODE") { UseShellExecute = false, RedirectStandardOutput = true });
                // The server prints its one line only after its listener has started, so reading
                // it keeps the first request from arriving before the server listens.
                server.StandardOutput.ReadLine();
                Environment.SetEnvironmentVariable("DREAMLO_URL", $"http://127.0.0.1:{port}/lb/");
            }

            public void Dispose()
            {
                server.Kill();
            }
        }

        private readonly Dreamlo dreamlo = Connect("YOUR_PUBLIC_CODE", "YOUR_PRIVATE_CODE");

        public DreamloTests()
        {
            // xUnit creates this class anew for each test, so the board is emptied before every
            // test, and the clear must report success.
            Assert.True(Send(done => dreamlo.SendClearRequest(done)));
        }

        private static Dreamlo Connect(string publicCode, string privateCode)
        {
            Dreamlo dreamlo = new Dreamlo();
            dreamlo.Initialize(new GameObject("Dreamlo").AddComponent<MonoBehaviour>(), publicCode, privateCode);
            return dreamlo;
        }

        private static bool? Send(Action<DreamloAddCallback> send)
        {
            bool? result = null;
            send(done => result = done);
            PlayAll(0.02f);
            return result;
        }

        private List<PlayerData> Board()
        {
            List<PlayerData> board = null;
            dreamlo.SendGetRequest(datas => board = datas);
            PlayAll(0.02f);
            return board;
        }

        [Fact]
        public void AddedScoreComesBackOnTheBoard()
        {
            // The server lists entries by descending score, so 20 puts 蓝 ahead of 梦街. 梦街's score
            // 12, seconds 3 and text come back as strings at index 1.
            Assert.True(Send(done => dreamlo.SendAddRequest(done, "梦街", 12, 3, "hi")));
            Assert.True(Send(done => dreamlo.SendAddRequest(done, "蓝", 20)));
            List<PlayerData> board = Board();
            Assert.Equal(new[] { "蓝", "梦街" }, board.ConvertAll(entry => entry.name));
            Assert.Equal(new[] { "12", "3", "hi" }, new[] { board[1].score, board[1].seconds, board[1].text });
        }

        [Fact]
        public void CheckTellsWhetherANameIsStored()
        {
            Send(done => dreamlo.SendAddRequest(done, "alice", 5));
            Assert.True(Send(done => dreamlo.SendCheckReuquest(done, "alice")));
            // For an unknown name the server answers an empty body, which the check must report as
            // false.
            Assert.False(Send(done => dreamlo.SendCheckReuquest(done, "nobody")));
        }

        [Fact]
        public void DeleteRemovesTheName()
        {
            Send(done => dreamlo.SendAddRequest(done, "gone", 5));
            Send(done => dreamlo.SendAddRequest(done, "kept", 6));
            Assert.True(Send(done => dreamlo.SendDeleteRequest(done, "gone")));
            Assert.Equal(new[] { "kept" }, Board().ConvertAll(entry => entry.name));
        }

        [Fact]
        public void ClearEmptiesTheBoard()
        {
            Send(done => dreamlo.SendAddRequest(done, "someone", 5));
            Assert.True(Send(done => dreamlo.SendClearRequest(done)));
            Assert.Empty(Board());
        }

        [Fact]
        public void TestComponentFillsTheBoardOnStart()
        {
            new GameObject("Test").AddComponent<Test>();
            // The do-while plays at least one frame, which runs the Start that AddComponent queued
            // even if no coroutine has begun yet.
            do
            {
                Engine.PlayFrame(0.02f);
            } while (Engine.HasCoroutines);
            List<PlayerData> board = Board();
            Assert.InRange(board.Count, 1, 40);
            Assert.All(board, entry =>
            {
                Assert.InRange(int.Parse(entry.score), 0, 29);
                Assert.InRange(entry.name.Length, 1, 8);
            });
        }

        [Fact]
        public void FailedRequestsAreLoggedAndCalledBack()
        {
            // With WRONG_CODE as both codes no request path matches on the server, which answers
            // 404. The add must log an error naming that status and report false.
            Dreamlo intruder = Connect("WRONG_CODE", "WRONG_CODE");
            bool? result = null;
            string error = CaptureError(() => result = Send(done => intruder.SendAddRequest(done, "eve", 1)));
            Assert.Contains("404", error);
            Assert.False(result);

            bool called = false;
            // board starts non-null, so Assert.Null shows the callback ran and passed null.
            List<PlayerData> board = new List<PlayerData>();
            CaptureError(() =>
            {
                intruder.SendGetRequest(datas =>
                {
                    called = true;
                    board = datas;
                });
                PlayAll(0.02f);
            });
            Assert.True(called);
            Assert.Null(board);
        }
    }
}
