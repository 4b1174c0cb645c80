/*
 * Drives the main window through its controls, in a settings folder of its own. Status and detail
 * text are read from the form's labels, and clicks are raised by calling the protected
 * OnMouseClick through reflection. A timer answers the modal station dialog from inside that
 * dialog's message loop.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace welrelia.Selvenix.Tests
{
    public class MainFormTests : SettingsFolder
    {
        private static string Status(Form form, int index)
        {
            // Labels are taken in Controls order: index 0 is the detail line and index 1 the
            // status line.
            return form.Controls.OfType<Label>().ElementAt(index).Text;
        }

        [Fact]
        public void MainWindowTracksAndShowsTheClickedSatellite()
        {
            using (MainForm empty = new MainForm())
            {
                empty.Show();
                Assert.Contains("update the data first", Status(empty, 1));
            }

            WriteSatData(Iss, Hst);
            DataManager.SaveCurrentSatellites(new[] { "HST", "ISS" });
            new MonStation { Name = "Home", Lat = 51.5, Lon = -0.1 }.Save();
            using (MainForm form = new MainForm())
            {
                form.Show();
                Assert.Equal("Home - Tracking 2 of 2 satellites", Status(form, 1));

                PictureBox map = form.Controls.OfType<PictureBox>().Single();
                Satellite iss = DataManager.LoadAvailableSats()[0];
                iss.SetCanvas(map.Width, map.Height);
                // A separate ISS, placed at about the same moment on a canvas the size of the map,
                // lands where the form drew its own, close enough for HitCheck.
                iss.Update(DateTime.UtcNow);
                MethodInfo click = typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
                Point p = iss.GetMapCoords();
                click.Invoke(map, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
                Assert.StartsWith("ISS (ZARYA)   Lat ", Status(form, 0));
                Assert.Contains("Range ", Status(form, 0));

                click.Invoke(map, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
                Assert.Equal("", Status(form, 0));
            }
        }

        [Fact]
        public void MainWindowReloadsWhatADialogSaved()
        {
            using (MainForm form = new MainForm())
            using (Timer answer = new Timer())
            {
                form.Show();
                // ShowDialog blocks the PerformClick below, so this tick fires inside the dialog's
                // message loop, fills in the name and clicks OK. Stopping the timer first keeps it
                // from firing again.
                answer.Tick += delegate
                {
                    answer.Stop();
                    Form dialog = Application.OpenForms.OfType<MonStationForm>().Single();
                    dialog.Controls.OfType<TextBox>().Single().Text = "Roof";
                    ((Button)dialog.AcceptButton).PerformClick();
                };
                answer.Start();
                form.Controls.OfType<MenuStrip>().Single().Items[2].PerformClick();
                Assert.StartsWith("Roof - ", Status(form, 1));
            }
        }
    }
}
