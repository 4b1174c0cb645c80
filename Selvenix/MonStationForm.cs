/*
 * Edits the saved monitoring station. The station is loaded once when the form is built and copied
 * into the fields. Only OK writes it back, setting all four values and saving before it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace welrelia.Selvenix
{
    /// <summary>
    /// The monitoring station's name, latitude and longitude in degrees and height in metres; OK saves.
    /// </summary>
    public class MonStationForm : Form
    {
        private MonStation _station = MonStation.Load();
        private TextBox _name = new TextBox();
        /// <summary>
        /// NewNumber is static because field initializers can't call instance methods.
        /// </summary>
        private NumericUpDown _lat = NewNumber(-90, 90, 4);
        private NumericUpDown _lon = NewNumber(-180, 180, 4);
        private NumericUpDown _height = NewNumber(-500, 9000, 0);

        public MonStationForm()
        {
            Text = "Monitoring Station";
            ClientSize = new Size(300, 225);
            MainForm.AddField(this, "Name", _name, 10, 10, 280);
            MainForm.AddField(this, "Latitude (degrees, north +)", _lat, 10, 55, 280);
            MainForm.AddField(this, "Longitude (degrees, east +)", _lon, 10, 100, 280);
            MainForm.AddField(this, "Height (metres)", _height, 10, 145, 280);
            AcceptButton = MainForm.AddButton(this, "OK", 125, 192, Ok_Click);
            // Cancel closes without saving, though the main window still reloads afterwards.
            CancelButton = MainForm.AddButton(this, "Cancel", 210, 192, delegate { Close(); });
            _name.Text = _station.Name;
            // Setting NumericUpDown.Value outside Minimum..Maximum throws
            // ArgumentOutOfRangeException, so a saved station must lie within these ranges; the
            // placeholder's longitude of -100 does.
            _lat.Value = (decimal)_station.Lat;
            _lon.Value = (decimal)_station.Lon;
            _height.Value = (decimal)_station.Height;
        }

        private static NumericUpDown NewNumber(int minimum, int maximum, int decimals)
        {
            NumericUpDown number = new NumericUpDown();
            number.Minimum = minimum;
            number.Maximum = maximum;
            number.DecimalPlaces = decimals;
            return number;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            _station.Name = _name.Text;
            _station.Lat = (double)_lat.Value;
            _station.Lon = (double)_lon.Value;
            _station.Height = (double)_height.Value;
            _station.Save();
            Close();
        }
    }
}
