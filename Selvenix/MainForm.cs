/*
 * Shows the tracked satellites on a stretched world map, refreshed by a one-second timer whose
 * Tick runs on the UI thread. Each tick places every satellite for the current UTC time at the
 * map's current size, refreshes the selected satellite's detail line and repaints. Painting and
 * clicks then read the positions that tick left. Closing any of the three menu dialogs reloads the
 * tracker, clears the selection and runs a tick at once; AddButton and AddField lay out those
 * dialogs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using welrelia.Selvenix.Properties;

namespace welrelia.Selvenix
{
    /// <summary>
    /// The world map with the tracked satellites, moved once a second; a click on one shows its
    /// ground track and its details.
    /// </summary>
    public class MainForm : Form
    {
        private Tracker _tracker = new Tracker();
        private Satellite _selected;
        private PictureBox _map = new PictureBox();
        private Label _status = new Label();
        private Label _details = new Label();
        private Timer _timer = new Timer();

        public MainForm()
        {
            Text = Settings.SystemName + " " + Settings.Version;
            ClientSize = new Size(900, 500);
            _map.Dock = DockStyle.Fill;
            _map.BackgroundImage = Resources.BlueUserMap;
            _map.BackgroundImageLayout = ImageLayout.Stretch;
            _map.Paint += Map_Paint;
            _map.MouseClick += Map_MouseClick;
            _details.Dock = DockStyle.Bottom;
            _status.Dock = DockStyle.Bottom;
            // Docking works from the last added control back to the first: the menu takes the top,
            // the status label the bottom edge and the details label the space above it, so the
            // map, added first, fills the rest.
            Controls.Add(_map);
            Controls.Add(_details);
            Controls.Add(_status);
            MenuStrip menu = new MenuStrip();
            menu.Items.Add("Update Data", null, UpdateData_Click);
            menu.Items.Add("Select Satellites", null, SelectSatellites_Click);
            menu.Items.Add("Monitoring Station", null, MonStation_Click);
            Controls.Add(menu);
            _timer.Interval = 1000;
            _timer.Tick += Timer_Tick;
            Load += MainForm_Load;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            LoadData();
            _timer.Start();
        }

        private void UpdateData_Click(object sender, EventArgs e)
        {
            ShowDialogAndReload(new UpdateDataForm());
        }

        private void SelectSatellites_Click(object sender, EventArgs e)
        {
            ShowDialogAndReload(new SelectSatellitesForm());
        }

        private void MonStation_Click(object sender, EventArgs e)
        {
            ShowDialogAndReload(new MonStationForm());
        }

        /// <summary>Reloads once the dialog is closed, so that whatever it saved shows at once.</summary>
        private void ShowDialogAndReload(Form dialog)
        {
            dialog.ShowDialog(this);
            // A form shown with ShowDialog is hidden on close but not disposed, so it is disposed
            // here. The reload runs whether the dialog saved or was cancelled.
            dialog.Dispose();
            LoadData();
        }

        internal static Button AddButton(Control parent, string text, int x, int y, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, 80, 25);
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        /// <summary>Puts a label over the field.</summary>
        internal static void AddField(Control parent, string label, Control field, int x, int y, int width)
        {
            Label caption = new Label();
            caption.Text = label;
            // The caption is 18 pixels high and the field 24 below it, 42 pixels per field, which
            // is why the dialogs place fields 45 apart (y = 10, 55, 100, 145).
            caption.SetBounds(x, y, width, 18);
            field.SetBounds(x, y + 18, width, 24);
            parent.Controls.Add(caption);
            parent.Controls.Add(field);
        }

        private void LoadData()
        {
            // Returns the count of satellites in the data file, the 'of' figure below, while
            // Satellites holds only the tracked ones.
            int available = _tracker.LoadData();
            // Cleared on every reload so a satellite that is no longer tracked can't stay
            // selected.
            _selected = null;
            if (_tracker.Satellites == null)
            {
                _status.Text = _tracker.MonitorStation.Name + " - No satellite data yet: please update the data first.";
            }
            else
            {
                _status.Text = string.Format("{0} - Tracking {1} of {2} satellites", _tracker.MonitorStation.Name, _tracker.Satellites.Length, available);
            }
            // One tick now, so positions appear without waiting up to a second for the timer.
            Timer_Tick(this, EventArgs.Empty);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            _tracker.UpdateSatellites(DateTime.UtcNow, _map.Width, _map.Height);
            ShowDetails();
            _map.Invalidate();
        }

        private void ShowDetails()
        {
            if (_selected == null)
            {
                _details.Text = "";
                return;
            }
            // Trimmed because element-set names are padded with trailing spaces.
            _details.Text = string.Format("{0}   Lat {1}   Lon {2}   Alt {3}   Az {4}   El {5}   Range {6}",
                _selected.Name.Trim(), _selected.LatDisplay, _selected.LonDisplay, _selected.AltitudeDisplay,
                _selected.AzimuthDisplay, _selected.ElevationDisplay, _selected.RangeDisplay);
        }

        private void Map_Paint(object sender, PaintEventArgs e)
        {
            if (_selected != null)
            {
                // Dots, not a line, so the track does not streak across the map where it wraps.
                foreach (Point p in _selected.GetTrack(DateTime.UtcNow))
                {
                    e.Graphics.FillRectangle(Brushes.Yellow, p.X, p.Y, 2, 2);
                }
            }
            if (_tracker.Satellites == null) return;
            foreach (Satellite sat in _tracker.Satellites)
            {
                // Satellites that are not placed or have failed are skipped here and in hit
                // testing.
                if (sat.Updated && sat.AllOk)
                {
                    Point p = sat.GetMapCoords();
                    // An 8-pixel disc centred on the point, so X = 400 fills 396 to 404; the
                    // selected satellite is yellow.
                    e.Graphics.FillEllipse(sat == _selected ? Brushes.Yellow : Brushes.Red, p.X - 4, p.Y - 4, 8, 8);
                    e.Graphics.DrawString(sat.Name.Trim(), Font, Brushes.White, p.X + 6, p.Y - 6);
                }
            }
        }

        private void Map_MouseClick(object sender, MouseEventArgs e)
        {
            // Cleared first so that a click on empty map deselects. Otherwise the first tracked
            // satellite whose hit area holds the point wins.
            _selected = null;
            if (_tracker.Satellites != null)
            {
                foreach (Satellite sat in _tracker.Satellites)
                {
                    if (sat.Updated && sat.AllOk && sat.HitCheck(e.Location))
                    {
                        _selected = sat;
                        break;
                    }
                }
            }
            ShowDetails();
            _map.Invalidate();
        }
    }
}
