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
        private QualeVo _qualeVo = new QualeVo();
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
            Controls.Add(_map);
            Controls.Add(_details);
            Controls.Add(_status);
            _timer.Interval = 1000;
            _timer.Tick += Timer_Tick;
            Load += MainForm_Load;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            LoadData();
            _timer.Start();
        }

        private void LoadData()
        {
            int available = _qualeVo.LoadData();
            _selected = null;
            if (_qualeVo.Sattelites == null)
            {
                _status.Text = _qualeVo.MonitorStation.Name + " - No satellite data yet: please update the data first.";
            }
            else
            {
                _status.Text = string.Format("{0} - Tracking {1} of {2} satellites", _qualeVo.MonitorStation.Name, _qualeVo.Sattelites.Length, available);
            }
            Timer_Tick(this, EventArgs.Empty);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            _qualeVo.UpdateSatellites(DateTime.UtcNow, _map.Width, _map.Height);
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
            if (_qualeVo.Sattelites == null) return;
            foreach (Satellite sat in _qualeVo.Sattelites)
            {
                if (sat.Updated && sat.AllOk)
                {
                    Point p = sat.GetMapCoords();
                    e.Graphics.FillEllipse(sat == _selected ? Brushes.Yellow : Brushes.Red, p.X - 4, p.Y - 4, 8, 8);
                    e.Graphics.DrawString(sat.Name.Trim(), Font, Brushes.White, p.X + 6, p.Y - 6);
                }
            }
        }

        private void Map_MouseClick(object sender, MouseEventArgs e)
        {
            _selected = null;
            if (_qualeVo.Sattelites != null)
            {
                foreach (Satellite sat in _qualeVo.Sattelites)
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
