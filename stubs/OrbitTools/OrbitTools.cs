// Stand-in for the Zeptomoby.OrbitTools library, which no registry here serves. It is a plain
// two-body (Kepler) propagator, not SGP4, written from the program's own calls and holding only
// the members that it calls.
using System;
using System.Globalization;

namespace Zeptomoby.OrbitTools
{
    public static class Globals
    {
        internal const double Mu = 398600.8;         // Earth's gravitational parameter, km^3/s^2
        internal const double Xkmper = 6378.135;     // Earth's equatorial radius, km
        internal const double F = 1.0 / 298.26;      // Earth's flattening
        internal const double E2 = F * (2 - F);

        public static double Rad2Deg(double radians)
        {
            return radians * 180.0 / Math.PI;
        }

        internal static double Mod2Pi(double angle)
        {
            angle %= 2 * Math.PI;
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        /// <summary>Greenwich mean sidereal time in radians.</summary>
        internal static double Gmst(DateTime utc)
        {
            double days = (utc - new DateTime(2000, 1, 1, 12, 0, 0)).TotalDays;
            return Mod2Pi((280.46061837 + 360.98564736629 * days) * Math.PI / 180.0);
        }
    }

    public class Tle
    {
        private string _name;
        private string _line1;
        private string _line2;

        /// <summary>
        /// Only stores the lines. Here they are first parsed in Orbit.GetPosition, so a malformed
        /// line throws there. The library's Tle parses them when it is constructed.
        /// </summary>
        public Tle(string name, string line1, string line2)
        {
            _name = name;
            _line1 = line1;
            _line2 = line2;
        }

        public string Name { get { return _name; } }
        public string Line1 { get { return _line1; } }
        public string Line2 { get { return _line2; } }
    }

    public class Orbit
    {
        private Tle _tle;

        public Orbit(Tle tle)
        {
            _tle = tle;
        }

        /// <summary>
        /// Reads the epoch and mean elements from the TLE's fixed columns and moves the mean anomaly
        /// on to the given time; throws when a line can't be read or the orbit isn't closed.
        /// </summary>
        public Eci GetPosition(DateTime utc)
        {
            string line1 = _tle.Line1;
            string line2 = _tle.Line2;
            int year = (int)Field(line1, 18, 2);
            DateTime epoch = new DateTime(year < 57 ? 2000 + year : 1900 + year, 1, 1).AddDays(Field(line1, 20, 12) - 1);
            double inclination = Field(line2, 8, 8) * Math.PI / 180.0;
            double node = Field(line2, 17, 8) * Math.PI / 180.0;
            double e = Field(line2, 26, 7) * 1e-7;
            double perigee = Field(line2, 34, 8) * Math.PI / 180.0;
            double meanAnomaly = Field(line2, 43, 8) * Math.PI / 180.0;
            double motion = Field(line2, 52, 11) * 2 * Math.PI / 86400.0;   // rad/s
            if (motion <= 0 || e >= 1) throw new ArgumentException("Orbit can't be propagated: " + _tle.Name);

            double a = Math.Pow(Globals.Mu / (motion * motion), 1.0 / 3.0);
            double m = Globals.Mod2Pi(meanAnomaly + motion * (utc - epoch).TotalSeconds);
            double ea = m;
            for (int i = 0; i < 20; i++) ea -= (ea - e * Math.Sin(ea) - m) / (1 - e * Math.Cos(ea));
            double px = a * (Math.Cos(ea) - e);
            double py = a * Math.Sqrt(1 - e * e) * Math.Sin(ea);

            double cw = Math.Cos(perigee), sw = Math.Sin(perigee);
            double cn = Math.Cos(node), sn = Math.Sin(node);
            double ci = Math.Cos(inclination), si = Math.Sin(inclination);
            return new Eci(
                (cn * cw - sn * sw * ci) * px - (cn * sw + sn * cw * ci) * py,
                (sn * cw + cn * sw * ci) * px - (sn * sw - cn * cw * ci) * py,
                sw * si * px + cw * si * py,
                utc);
        }

        private static double Field(string line, int start, int length)
        {
            return double.Parse(line.Substring(start, length), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Earth-centred inertial position in km at one time.</summary>
    public class Eci
    {
        internal readonly double X, Y, Z;
        internal readonly DateTime Time;

        internal Eci(double x, double y, double z, DateTime time)
        {
            X = x;
            Y = y;
            Z = z;
            Time = time;
        }

        /// <summary>Geodetic latitude, longitude (0 to 2π east) in radians, altitude in km.</summary>
        public CoordGeo ToGeo()
        {
            double r = Math.Sqrt(X * X + Y * Y);
            double lat = Math.Atan2(Z, r);
            double c = 1;
            for (int i = 0; i < 10; i++)
            {
                double sinLat = Math.Sin(lat);
                c = 1 / Math.Sqrt(1 - Globals.E2 * sinLat * sinLat);
                lat = Math.Atan2(Z + Globals.Xkmper * c * Globals.E2 * sinLat, r);
            }
            double lon = Globals.Mod2Pi(Math.Atan2(Y, X) - Globals.Gmst(Time));
            return new CoordGeo(lat, lon, r / Math.Cos(lat) - Globals.Xkmper * c);
        }
    }

    public class CoordGeo
    {
        public readonly double Latitude, Longitude, Altitude;

        internal CoordGeo(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }
    }

    public class CoordTopo
    {
        public readonly double Azimuth, Elevation, Range;

        internal CoordTopo(double azimuth, double elevation, double range)
        {
            Azimuth = azimuth;
            Elevation = elevation;
            Range = range;
        }
    }

    /// <summary>An observer on the ground.</summary>
    public class Site
    {
        private double _lat;
        private double _lon;
        private double _altitude;

        public Site(double latitudeDegrees, double longitudeDegrees, double altitudeKm)
        {
            _lat = latitudeDegrees * Math.PI / 180.0;
            _lon = longitudeDegrees * Math.PI / 180.0;
            _altitude = altitudeKm;
        }

        /// <summary>Azimuth and elevation in radians and range in km from this site.</summary>
        public CoordTopo GetLookAngle(Eci eci)
        {
            double theta = Globals.Gmst(eci.Time) + _lon;
            double sinLat = Math.Sin(_lat), cosLat = Math.Cos(_lat);
            double sinTheta = Math.Sin(theta), cosTheta = Math.Cos(theta);
            double c = 1 / Math.Sqrt(1 - Globals.E2 * sinLat * sinLat);
            double across = (Globals.Xkmper * c + _altitude) * cosLat;
            double rx = eci.X - across * cosTheta;
            double ry = eci.Y - across * sinTheta;
            double rz = eci.Z - (Globals.Xkmper * c * (1 - Globals.E2) + _altitude) * sinLat;

            double south = sinLat * cosTheta * rx + sinLat * sinTheta * ry - cosLat * rz;
            double east = -sinTheta * rx + cosTheta * ry;
            double up = cosLat * cosTheta * rx + cosLat * sinTheta * ry + sinLat * rz;
            double range = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            return new CoordTopo(Globals.Mod2Pi(Math.Atan2(east, -south)), Math.Asin(up / range), range);
        }
    }
}
