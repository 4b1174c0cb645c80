/*
 * Wraps one orbital element set with an orbit propagator and turns positions at a given time into
 * latitude, longitude and altitude. When a station is attached, it also computes range, azimuth
 * and elevation. Update caches these values for the display properties, while GetTrack samples the
 * orbit around a time to draw a ground track. Both the cached position and the track map onto an
 * equirectangular canvas whose size SetCanvas supplies, and HitCheck tests clicks against that
 * mapped point. In the shown code, Tracker sets the canvas and the station before each Update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zeptomoby.OrbitTools;

namespace welrelia.Selvenix
{
    public class Satellite
    {
        public const char degree = (char)176;
        private Tle _tle;
        private double _latitude;
        private double _longitude;
        private double _altitude;
        private MonStation _monStation;
        private double _range;
        private double _elevation;
        private double _azimuth;
        private Orbit _orbit;
        private bool _updated = false;
        /// <summary>
        /// Both canvas fields stay -1 until SetCanvas runs, so map coordinates mean something only
        /// after it.
        /// </summary>
        private float _canvasWidth = -1;
        private float _canvasHeight = -1;
        /// <summary>
        /// Tracker clears this after an Update throws and skips the satellite from then on.
        /// </summary>
        private bool _allOk = true;

        public Satellite(Tle tle)
        {
            _tle = tle;
            _orbit = new Orbit(_tle);
        }

        public bool AllOk
        {
            get { return _allOk; }
            set { _allOk = value; }
        }
        public void SetCanvas(int width, int height)
        {
            _canvasWidth = width;
            _canvasHeight = height;
        }

        public double Elevation
        {
            get { return _elevation; }
        }

        public MonStation MonStation
        {
            get { return _monStation; }
            set { _monStation = value; }
        }

        public string[] FileData
        {
            get
            {
                string[] ret = new string[3];
                ret[0] = _tle.Name;
                ret[1] = _tle.Line1;
                ret[2] = _tle.Line2;
                return ret;
            }
        }
        /// <summary>
        /// Samples every 20 seconds from 2 hours before to 2 hours after dateTime. The step is
        /// added before each sample, so the first point is at -1:59:40, the last at +2:00:00, 720
        /// points in all.
        /// </summary>
        public Point[] GetTrack(DateTime dateTime)
        {
            List<Point> ret = new List<Point>();
            DateTime start = dateTime.AddMinutes(-120);
            DateTime stop = dateTime.AddMinutes(120);
            do
            {
                start = start.AddSeconds(20);
                Eci eci = _orbit.GetPosition(start);
                CoordGeo geo = eci.ToGeo();
                double lat = Globals.Rad2Deg(geo.Latitude);
                double lon = Globals.Rad2Deg(geo.Longitude);
                // Folds longitudes above 180 into the western range, e.g. 270 becomes -90.
                if (lon > 180) lon = ((360 - lon) * -1);
                if (lat > 90) lat = lat - 90;
                float x;
                float y;
                GetMapCoords(lon, lat, _canvasWidth, _canvasHeight, out x, out y);
                ret.Add(new Point((int)x, (int)y));

            }
            while (start < stop);
            return ret.ToArray();
        }

        /// <summary>
        /// Hits when the click lies within 10 pixels of the mapped point on each axis: a click at
        /// (100,100) hits a satellite at (108,95) but not one at (110,100).
        /// </summary>
        public bool HitCheck(Point clickPoint)
        {
            Point p = GetMapCoords();
            Rectangle r1 = new Rectangle(clickPoint.X - 5, clickPoint.Y - 5, 10, 10);
            Rectangle r2 = new Rectangle(p.X - 5, p.Y - 5, 10, 10);
            return (r1.IntersectsWith(r2));
        }
        /// <summary>
        /// Maps the cached position with north at the top and longitude -180 at the left edge; on
        /// an 800x400 canvas, latitude 45 and longitude -90 give (200,100).
        /// </summary>
        public Point GetMapCoords()
        {
            double lat = _latitude;
            double lon = _longitude;
            // Both branches compute 90 minus latitude, the distance down from the north edge in
            // degrees.
            if (_latitude > 0)
            {
                lat = 90 - (lat);
            }
            else
            {
                lat = 90 + (lat * -1);
            }
            Point p = new Point();
            p.Y = (int)((lat / 180) * _canvasHeight);
            //-- Convert X
            lon = 180 + lon;
            p.X = (int)((lon / 360) * _canvasWidth);
            return p;
        }

        public bool Updated
        {
            get { return _updated; }
        }
        /// <summary>
        /// Marks the satellite updated and refreshes the cached position; range, azimuth and
        /// elevation keep their earlier values if no station is attached.
        /// </summary>
        public void Update(DateTime dateTime)
        {
            _updated = true;
            Eci eci = _orbit.GetPosition(dateTime);
            CoordGeo geo = eci.ToGeo();
            _latitude = Globals.Rad2Deg(geo.Latitude);
            _longitude = Globals.Rad2Deg(geo.Longitude);
            _altitude = geo.Altitude;
            if (_longitude > 180) _longitude = ((360 - _longitude) * -1);
            if (_latitude > 90) _latitude = _latitude - 90;
            if (_monStation != null)
            {
                // The station height is scaled by 1/1000, so a stored 250 becomes 0.25.
                Site site = new Site(_monStation.Lat, _monStation.Lon, _monStation.Height / 1000);
                CoordTopo look = site.GetLookAngle(eci);
                _range = look.Range;
                _azimuth = Globals.Rad2Deg(look.Azimuth);
                _elevation = Globals.Rad2Deg(look.Elevation);
            }
        }

        public double Latitude
        {
            get { return _latitude; }
        }
        public double Longitude
        {
            get { return _longitude; }
        }

        public string AzimuthDisplay
        {
            get
            {
                return string.Format("{0}{1}", _azimuth.ToString("0.0"), Satellite.degree);
            }
        }
        public string ElevationDisplay
        {
            get
            {
                return string.Format("{0}{1}", _elevation.ToString("0.0"), Satellite.degree);
            }
        }
        public string AltitudeDisplay
        {
            get
            {
                return _altitude.ToString("0.000") + " km";
            }
        }
        public string RangeDisplay
        {
            get
            {
                return _range.ToString("0.000") + " km";
            }
        }
        public string LatDisplay
        {
            get
            {
                // Zero latitude takes the southern branch and shows as 0.0°S; -12.34 shows as
                // 12.3°S.
                if (_latitude > 0)
                {
                    return string.Format("{0}{1}N", _latitude.ToString("0.0"), Satellite.degree);
                }
                else
                {
                    double lat = _latitude * -1;
                    return string.Format("{0}{1}S", lat.ToString("0.0"), Satellite.degree);
                }
            }
        }
        public string LonDisplay
        {
            get
            {
                // Zero longitude likewise shows with W.
                if (_longitude > 0)
                {
                    return string.Format("{0}{1}E", _longitude.ToString("0.0"), Satellite.degree);
                }
                else
                {
                    double lon = _longitude * -1;
                    return string.Format("{0}{1}W", lon.ToString("0.0"), Satellite.degree);
                }
            }
        }

        public string Name
        {
            get
            {
                return _tle.Name;
            }
        }
        public override string ToString()
        {

            return _tle.Name;
        }

        /// <summary>
        /// Same mapping as the instance GetMapCoords, but kept in floats for track points computed
        /// at arbitrary times.
        /// </summary>
        private static void GetMapCoords(double lon, double lat, float canvasWidth, float canvasHeight, out float x, out float y)
        {
            if (lat > 0)
            {
                lat = 90 - (lat);
            }
            else
            {
                lat = 90 + (lat * -1);
            }
            y = ((float)(lat / 180) * canvasHeight);
            lon = 180 + lon;
            x = ((float)(lon / 360) * canvasWidth);

        }

    }
}
