/*
 * Builds the serial link the tests use. It makes a temporary directory and a socat pseudo-terminal
 * pair with one end linked as pc and the other as unit, then runs UnitStandIn.exe under mono on
 * the unit end. config.txt appearing in the directory is taken as the sign that the unit is ready.
 * Dispose stops both processes and deletes the directory, along with every file the tests wrote
 * there.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace VELSATEC.Tests
{
    /// <summary>
    /// Starts a socat pseudo-terminal pair with the unit stand-in on its far end, once for the
    /// whole suite, and points XO_COM_PORTS at the PC side.
    /// </summary>
    public class UnitFixture : IDisposable
    {
        public string State { get; private set; }
        public string Port { get { return Path.Combine(State, "pc"); } }
        private readonly Process socat, unit;

        public UnitFixture()
        {
            // A fresh GUID in the name keeps separate runs from sharing files.
            State = Path.Combine(Path.GetTempPath(), "unit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(State);
            socat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}/unit", Port, State));
            WaitFor(Path.Combine(State, "unit"));
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test binaries' folder until it finds one that holds stubs, which
            // gives the unit's data directory.
            while (!Directory.Exists(Path.Combine(repo, "stubs")))
                repo = Path.GetDirectoryName(repo);
            // The arguments are the unit end of the line, the data directory and the state
            // directory.
            unit = Process.Start("mono", string.Format("{0} {1}/unit {2} {1}",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnitStandIn.exe"), State, Path.Combine(repo, "stubs", "unit-data")));
            WaitFor(Path.Combine(State, "config.txt"));
            Environment.SetEnvironmentVariable("XO_COM_PORTS", Port);
        }

        internal static void WaitFor(string path)
        {
            // Gives up silently after about 10 seconds, so a later step fails instead.
            for (int i = 0; i < 100 && !File.Exists(path); i++)
                Thread.Sleep(100);
        }

        public void Dispose()
        {
            // Each process is killed and waited for before the directory holding the links is
            // deleted.
            unit.Kill();
            unit.WaitForExit();
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(State, true);
        }
    }

    /// <summary>
    /// Binds the fixture to the unit collection, so it is built once and shared by every class
    /// marked with that collection.
    /// </summary>
    [CollectionDefinition("unit")]
    public class UnitCollection : ICollectionFixture<UnitFixture>
    {
    }
}
