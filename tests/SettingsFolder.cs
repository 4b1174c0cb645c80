/*
 * Supplies two element sets and a helper that writes the satellite data file, and deletes each
 * test's folder once the test is done.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace welrelia.Selvenix.Tests
{
    /// <summary>Points the settings at a fresh folder for each test (ApplicationData is $XDG_CONFIG_HOME under Mono).</summary>
    public abstract class SettingsFolder : IDisposable
    {
        /// <summary>
        /// Names are padded with trailing spaces, as in element-set files.
        /// </summary>
        public const string Iss = "ISS (ZARYA)             \n" +
            "1 25544U 98067A   26340.51234567  .00002182  00000-0  11606-3 0  9998\n" +
            "2 25544  51.6398 212.4310 0004562  71.9620 288.1811 15.49873541475449";
        public const string Hst = "HST                     \n" +
            "1 20580U 90037B   26340.51234567  .00002182  00000-0  11606-3 0  9992\n" +
            "2 20580  28.4697 101.8214 0002453  64.3127 295.8116 15.28791220425805";
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected SettingsFolder()
        {
            Directory.CreateDirectory(Folder);
            // The variable is process-wide, which is why test parallelization is turned off for
            // the assembly.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
        }

        protected static void WriteSatData(params string[] elementSets)
        {
            // Sets are joined by newlines, with one at the end.
            File.WriteAllText(Settings.GetSatDataFilename(), string.Join("\n", elementSets) + "\n");
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
