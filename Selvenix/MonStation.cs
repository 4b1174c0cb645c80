/*
 * Holds the observer's name, longitude, latitude and height, persisted as XML in the station file
 * and handed to each Satellite so it can compute look angles.
 */
using Zeptomoby.OrbitTools;
using System.IO;

namespace welrelia.Selvenix
{
    public class MonStation
    {
        private string _name;
        private double _lon;
        private double _lat;
        /// <summary>
        /// Satellite divides this by 1000 before building its Site.
        /// </summary>
        private double _height;

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer.
        /// </summary>
        public MonStation()
        {

        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public double Lon
        {
            get { return _lon; }
            set { _lon = value; }
        }

        public double Lat
        {
            get { return _lat; }
            set { _lat = value; }
        }

        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public void Save()
        {
            Serializer.Serialize(this, typeof(MonStation), Settings.MonStationFilename());
        }
        /// <summary>
        /// Falls back to a placeholder station at longitude -100, latitude 0, height 0 when the
        /// file is missing or cannot be read, so the result is never null.
        /// </summary>
        public static MonStation Load()
        {
            MonStation ret = null;
            if (File.Exists(Settings.MonStationFilename()))
            {
                ret = (MonStation)Serializer.Deserialize(typeof(MonStation), Settings.MonStationFilename());
            }
            if (ret == null)
            {
                ret = new MonStation();
                ret.Name = "Monitoring Station Not Set - Please set your location";

                ret.Lon = -100;
                ret.Lat = 0;
                ret.Height = 0;
            }
            return ret;
        }
    }

}
