/*
 * Checks the data layer and the tracker without a window, each test in an empty settings folder.
 * The tests cover downloading into the data file, saved sources, the saved selection and station
 * with their defaults, positions and look angles, and hit testing and tracks on an 800 by 400
 * canvas. All tracking uses one fixed UTC time, so results don't depend on the clock.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace welrelia.Selvenix.Tests
{
    public class ModelTests : SettingsFolder
    {
        private static readonly DateTime Time = new DateTime(2026, 12, 13, 12, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void UpdateSavesTheDownloadedSetsAndKeepsThemWhenADownloadFails()
        {
            string source = Path.Combine(Folder, "visual.txt");
            File.WriteAllText(source, Iss + "\n" + Hst + "\n");
            DataManager.SaveDataSources(new[] { new DataSource("Test", new Uri(source).AbsoluteUri) });
            TextBox status = new TextBox();

            new DataManager().Update(status);
            Assert.Equal(File.ReadAllLines(source), File.ReadAllLines(Settings.GetSatDataFilename()));
            Assert.Contains("2 Satellites found", status.Text);
            Assert.Contains("Update Completed OK", status.Text);

            DataManager.SaveDataSources(new[] { new DataSource("Missing", new Uri(Path.Combine(Folder, "none.txt")).AbsoluteUri) });
            // The same status box is reused, so the check below holds only because this second run
            // leaves none of the first run's text.
            new DataManager().Update(status);
            Assert.Contains("Download Failed", status.Text);
            Assert.DoesNotContain("Update Completed OK", status.Text);
            // The failed download left the earlier data file unchanged.
            Assert.Equal(File.ReadAllLines(source), File.ReadAllLines(Settings.GetSatDataFilename()));
        }

        [Fact]
        public void DataSourcesComeBackAsSavedElseTheDefault()
        {
            Assert.Equal("http://celestrak.com/NORAD/elements/visual.txt", DataManager.LoadDataSources().Single().Url);

            DataManager.SaveDataSources(new[] { new DataSource("A", "file:///a.txt"), new DataSource("B", "http://127.0.0.1/b.txt") });
            Assert.Equal(new[] { "A", "file:///a.txt", "B", "http://127.0.0.1/b.txt" },
                DataManager.LoadDataSources().SelectMany(s => s.ListViewItems));
        }

        [Fact]
        public void CurrentSatellitesMatchByPrefixAndNeedADataFile()
        {
            int available;
            DataManager.SaveCurrentSatellites(new[] { "HST", "ISS", "NONE" });
            // Saved names alone give null until a data file exists.
            Assert.Null(DataManager.LoadCurrentSatellites(out available));

            WriteSatData(Iss, Hst);
            Satellite[] current = DataManager.LoadCurrentSatellites(out available);
            Assert.Equal(2, available);
            // Names match by prefix and come back in saved order; NONE matches nothing and is
            // dropped.
            Assert.Equal(new[] { "HST", "ISS (ZARYA)" }, current.Select(s => s.Name.Trim()));
        }

        [Fact]
        public void StationComesBackAsSavedElseThePlaceholder()
        {
            Assert.StartsWith("Monitoring Station Not Set", MonStation.Load().Name);
            Assert.Equal(-100, MonStation.Load().Lon);

            new MonStation { Name = "Home", Lat = 51.5, Lon = -0.1, Height = 35 }.Save();
            MonStation loaded = MonStation.Load();
            Assert.Equal(new object[] { "Home", 51.5, -0.1, 35.0 }, new object[] { loaded.Name, loaded.Lat, loaded.Lon, loaded.Height });
        }

        [Fact]
        public void TrackingPlacesSatellitesAndGivesLookAnglesFromTheStation()
        {
            // The middle set's lines are too short for the fixed TLE columns, so that set can't be
            // propagated.
            WriteSatData(Iss, "BROKEN\n1 broken\n2 broken", Hst);
            DataManager.SaveCurrentSatellites(new[] { "ISS", "BROKEN", "HST" });
            Tracker tracker = new Tracker();
            Assert.Equal(3, tracker.LoadData());

            // Returns 1 with one unreadable set among the three.
            Assert.Equal(1, tracker.UpdateSatellites(Time, 800, 400));
            Satellite iss = tracker.Satellites[0];
            Assert.False(tracker.Satellites[1].AllOk);
            foreach (Satellite sat in new[] { iss, tracker.Satellites[2] })
            {
                Assert.True(sat.AllOk && sat.Updated);
                Assert.InRange(sat.Longitude, -180, 180);
                Point p = sat.GetMapCoords();
                Assert.InRange(p.X, 0, 800);
                Assert.InRange(p.Y, 0, 400);
            }
            Assert.InRange(Math.Abs(iss.Latitude), 0, 51.7);
            Assert.InRange(Math.Abs(tracker.Satellites[2].Latitude), 0, 28.5);
            Assert.NotEqual("0.000 km", iss.RangeDisplay);

            // A station right under the satellite sees it at the zenith.
            new MonStation { Name = "Below", Lat = iss.Latitude, Lon = iss.Longitude }.Save();
            tracker.LoadData();
            Assert.Equal(1, tracker.UpdateSatellites(Time, 800, 400));
            Assert.Equal(0, tracker.UpdateSatellites(Time, 800, 400));
            Assert.InRange(tracker.Satellites[0].Elevation, 89.5, 90);
            // Straight overhead, range equals altitude, so both strings share their first three
            // characters.
            Assert.Equal(tracker.Satellites[0].AltitudeDisplay.Substring(0, 3), tracker.Satellites[0].RangeDisplay.Substring(0, 3));
        }

        [Fact]
        public void MapHitsAtTheSatelliteAndTracksOnTheCanvas()
        {
            WriteSatData(Iss);
            Satellite iss = DataManager.LoadAvailableSats()[0];
            iss.SetCanvas(800, 400);
            iss.Update(Time);
            Point p = iss.GetMapCoords();

            // A point 4 pixels across and 4 up still hits; one 30 pixels away does not.
            Assert.True(iss.HitCheck(new Point(p.X + 4, p.Y - 4)));
            Assert.False(iss.HitCheck(new Point(p.X + 30, p.Y)));
            Point[] track = iss.GetTrack(Time);
            // The track has 720 points, all inside the canvas. A Y spread over 100 of 400 pixels
            // shows it crosses a wide band of latitudes.
            Assert.Equal(720, track.Length);
            Assert.All(track, t => Assert.True(t.X >= 0 && t.X <= 800 && t.Y >= 0 && t.Y <= 400));
            Assert.True(track.Max(t => t.Y) - track.Min(t => t.Y) > 100);
        }
    }
}
