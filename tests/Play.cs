using System;
using System.IO;
using System.Threading;
using Host;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A run of the host as a player plays it: a fresh data folder, the first scene, then typed commands. The
    /// text it returns holds what the host printed and the log messages, in order. The game's network check goes
    /// to a closed local port unless a LocalWeb serves it.
    /// </summary>
    public sealed class Play : IDisposable
    {
        private readonly StringWriter _output = new StringWriter();
        private readonly HostSession _session;

        public Play(string dataFolder = null)
        {
            // The enemies' shared statics outlive a run of the engine, as they would outlive a scene.
            EnemyController.globalSpeedMultiplier = 1f;
            EnemyControllerPink.KilledQuantity = 0;
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = DataFolder;
            if (Environment.GetEnvironmentVariable("WWW_BASE_URL") == null)
            {
                Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:9");
            }
            Application.logMessageReceived += OnLog;
            _session = new HostSession(_output);
            _session.Start();
        }

        public string DataFolder { get; }

        private void OnLog(string message, string stackTrace, LogType type)
        {
            _output.WriteLine(type == LogType.Log ? message : type + ": " + message);
        }

        /// <summary>
        /// Plays the commands, one a line, and returns what they printed.
        /// </summary>
        public string Run(string commands)
        {
            int start = _output.GetStringBuilder().Length;
            foreach (string line in commands.Split('\n'))
            {
                _session.Run(line);
            }
            return _output.GetStringBuilder().ToString(start, _output.GetStringBuilder().Length - start);
        }

        /// <summary>
        /// All that the run printed so far.
        /// </summary>
        public string All
        {
            get { return _output.ToString(); }
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// Plays the step (a tenth of a second's wait by default) until done says so of what it printed, at most
        /// the times given; returns what was printed.
        /// </summary>
        public string Until(Func<string, bool> done, int times, Func<string> step = null)
        {
            string output = string.Empty;
            for (int i = 0; i < times && !done(output); i++)
            {
                output += Run(step == null ? "wait 0.1" : step());
            }
            return output;
        }

        /// <summary>
        /// Runs frames until the local server has had the game's network check, then lets the answer come in.
        /// </summary>
        public void UntilAnswered(LocalWeb web)
        {
            Until(o => web.Requests > 0 || Nap(), 100);
            Thread.Sleep(100);
            Run("wait 0.1");
        }

        /// <summary>
        /// Gives a network answer real time to come; false, so that it can stand in a wait's condition.
        /// </summary>
        public static bool Nap()
        {
            Thread.Sleep(20);
            return false;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WWW_BASE_URL", null);
            Advertisement.adsAvailable = true;
            Advertisement.nextResult = ShowResult.Finished;
            Application.logMessageReceived -= OnLog;
            _session.Dispose();
            Engine.Reset();
        }
    }
}
