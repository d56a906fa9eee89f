using System;
using System.IO;
using System.Text;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A run of the host as a player plays it: a fresh data folder, the first scene, then typed commands. The
    /// text it returns holds what the host printed and the log messages, in order.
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

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            _session.Dispose();
            Engine.Reset();
        }
    }
}
