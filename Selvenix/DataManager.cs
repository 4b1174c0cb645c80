/*
 * Downloads satellite orbital element text from a configurable list of web sources into one local
 * data file, and turns that file back into Satellite objects filtered by a saved list of names.
 * Update drives the download and writes progress lines into the TextBox it keeps in _status. The
 * static methods read and write the source list, the name list and the data file through Settings
 * paths, and fall back to built-in defaults when a file is missing or unreadable. Until an Update
 * has saved the data file, LoadAvailableSats and LoadCurrentSatellites return null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using System.IO;
using Zeptomoby.OrbitTools;

namespace welrelia.Selvenix
{
    public class DataManager
    {
        /// <summary>
        /// Assigned at the start of Update; UpdateStatus dereferences it, so UpdateStatus works
        /// only after Update has set it.
        /// </summary>
        private TextBox _status;

        public void Update(TextBox txtOutput)
        {
            _status = txtOutput;
            _status.Text = "";
            List<string> updatedData = new List<string>();
            DataSource[] dataSources = LoadDataSources();
            WebClient client = new WebClient();

            foreach(DataSource source in dataSources)
            {
                // Each source downloads to its own random name in the data folder, so a leftover
                // file from an earlier run cannot be mistaken for this download.
                string file = Path.Combine(Settings.GetDataFolder(), Path.GetRandomFileName());
                UpdateStatus("Updating " + source.Description + " ... ");
                UpdateStatus("Downloading " + source.Url);
                // Pumps window messages before each download so the status text just written gets
                // painted.
                SoftWait(90000);
                try
                {
                    client.DownloadFile(source.Url, file);
                    SoftWait(500);
                    string[] data = File.ReadAllLines(file);
                    updatedData.AddRange(data);
                    SoftWait(500);
                    File.Delete(file);
                    // Each satellite takes three lines (name plus two element lines), so 30 lines
                    // report 10 satellites; integer division drops any remainder.
                    UpdateStatus(string.Format("Download successful. {0} Satellites found.",(data.Length / 3)));
                }
                catch (Exception ex)
                {
                    // Any failure abandons the whole update before SaveSatelliteData, so the
                    // existing data file is left as it was; File.Delete does nothing if the
                    // download never created the file.
                    File.Delete(file);
                    client.Dispose();
                    UpdateStatus("Download Failed: " + ex.Message);
                    return;
                }
                
            }
            client.Dispose();
            try
            {
                // Reached only when every source downloaded; the combined lines replace the data
                // file in source order.
                SaveSatelliteData(updatedData.ToArray());
                UpdateStatus("Update Completed OK");
            }
            catch (Exception ex)
            {
            
                UpdateStatus("Update failed: " + ex.Message);
            }

        }

        private void SaveSatelliteData(string[] data)
        {
            string fileName = Settings.GetSatDataFilename();
            if (File.Exists(fileName)) File.Delete(fileName);
            File.WriteAllLines(fileName, data);
        }
        private void UpdateStatus(string message)
        {
            _status.Text += message + "\r\n";
            _status.Invalidate();
        }

        /// <summary>
        /// Calls Application.DoEvents howLong times so the form stays responsive; the count is loop
        /// passes, not a time span.
        /// </summary>
        private void SoftWait(int howLong)
        {
            for (int i = 0; i < howLong; i++)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Returns, in the order of the saved name list, the first available satellite whose name
        /// starts with each saved name, and skips names with no match. numberAvailable is the count
        /// of all satellites in the data file. The result is null when that file is missing.
        /// </summary>
        public static Satellite[] LoadCurrentSatellites(out int numberAvailable)
        {
            numberAvailable = 0;
            Satellite[] availSats = LoadAvailableSats();
            if (availSats == null) return null;
            numberAvailable = availSats.Length;
            string[] currentSats = LoadCurrentSatNames();
            if (currentSats == null) return null;
            List<Satellite> ret = new List<Satellite>();
            foreach (string current in currentSats)
            {
                foreach (Satellite avail in availSats)
                {
                    if (avail.Name.StartsWith(current))
                    {
                        ret.Add(avail);
                        break;
                    }
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Reads one name per line; without the file the built-in list is returned, so the result
        /// is never null.
        /// </summary>
        public static string[] LoadCurrentSatNames()
        {
            string[] ret = null;
            if (File.Exists(Settings.CurrentSatellitesFilename()))
            {
                ret = File.ReadAllLines(Settings.CurrentSatellitesFilename());
            }

            if (ret == null)
            {
                ret = new string[] {
            "ISS (ZARYA)",
            "HST",
            "SL-16 R/B",
            "COSMOS 2228",
            "ENVISAT",
            "OKEAN-O",
            "CZ-4B R/B ",
            "ORBVIEW 2 (SEASTAR)",
            "ARIANE 40 R/B",
            "ERS-2"};
            }
            return ret;
        }

        public static void SaveCurrentSatellites(string[] names)
        {
            string fileName = Settings.CurrentSatellitesFilename();
            if (File.Exists(fileName)) File.Delete(fileName);
            File.WriteAllLines(fileName, names);
        }

        public static Satellite[] LoadAvailableSats()
        {
            if (File.Exists(Settings.GetSatDataFilename()))
            {
                return LoadTleFile(Settings.GetSatDataFilename());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Deserialize yields null for a missing or unreadable XML file, and either case falls back
        /// to a single default source.
        /// </summary>
        public static DataSource[] LoadDataSources()
        {
            DataSource[] ret = null;
            if (File.Exists(Settings.TleDataFiles()))
            {
                ret = (DataSource[])Serializer.Deserialize(typeof(DataSource[]), Settings.TleDataFiles());
            }
            if (ret == null)
            {
                ret = new DataSource[] {new DataSource("Brightest", "http://celestrak.com/NORAD/elements/visual.txt")};
            }
            return ret;
        }

        public static void SaveDataSources(DataSource[] dataSources)
        {
            if (File.Exists(Settings.TleDataFiles()))
            {
                File.Delete(Settings.TleDataFiles());
            }

            Serializer.Serialize(dataSources, typeof(DataSource[]), Settings.TleDataFiles());
        }

        public static Satellite[] LoadTleFile(string file)
        {
            List<Satellite> ret = new List<Satellite>();
            if (File.Exists(file))
            {
                string[] lines = File.ReadAllLines(file);
                int count = lines.Length / 3;
                for (int i = 0; i < count; i++)
                {
                    int index = i * 3;
                    Tle tle = new Tle(lines[index], lines[index + 1], lines[index + 2]);
                    ret.Add(new Satellite(tle));
                }
            }
            return ret.ToArray();
        }
    }
}
