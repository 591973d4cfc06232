using System;
using System.IO;
using Example;
using UnityEngine.Purchasing;
using Xunit;

// The engine stand-in is one process-wide player, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh data folder, store account and random seed for each test, and the start's player.</summary>
    public abstract class Session : IDisposable
    {
        protected readonly string Data = Path.Combine(Path.GetTempPath(), "castle-defence-tests", Guid.NewGuid().ToString("N"));
        protected Player P;
        /// <summary>What the scene logged; a logged exception fails the test, as it is a fault in Unity too.</summary>
        protected readonly StringWriter Errors = new StringWriter();
        readonly TextWriter stderr = Console.Error;

        protected Session()
        {
            Directory.CreateDirectory(Data);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Data);
            Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
            StoreStandIn.Reset();
            UnityEngine.Random.InitState(1);
            Console.SetError(Errors);
        }

        protected void Start(string scene) => P = new Player(scene);

        /// <summary>Runs commands and gives back what the last one printed.</summary>
        protected string Run(params string[] lines)
        {
            string last = null;
            foreach (var line in lines) last = P.Run(line);
            return last;
        }

        protected string Show(string name) => P.Run("show " + name);

        public void Dispose()
        {
            Console.SetError(stderr);
            try { Directory.Delete(Data, true); } catch (IOException) { }
            Assert.DoesNotContain("Exception", Errors.ToString());
        }
    }
}
