using System;
using Zeptomoby.OrbitTools;

namespace welrelia.Selvenix
{
    public class Tracker
    {

        private Satellite[] _currentSats;
        private MonStation _monStation;

        /// <summary>
        /// Satellites load before the station; the returned count is the number of satellites in
        /// the data file.
        /// </summary>
        public int LoadData()
        {
            int numberAvailable = LoadCurrentSatellites();
            _monStation = MonStation.Load();
            return numberAvailable;
        }


        /// <summary>
        /// Loads the names of the ultimate choice of satellites
        /// </summary>
        /// <returns>Returns the number of satellites available in the data file</returns>
        private int LoadCurrentSatellites()
        {
            int numberAvailable;
            _currentSats = DataManager.LoadCurrentSatellites(out numberAvailable);
            return numberAvailable;
        }
        /// <summary>
        /// Returns how many satellites failed this call. A satellite that throws is marked not
        /// AllOk and skipped in every later call.
        /// </summary>
        public int UpdateSatellites(DateTime time, int canvasWidth, int canvasHeight)
        {
            int error = 0;
            if (_currentSats == null) return error;
            foreach (Satellite sat in _currentSats)
            {
                try
                {
                    if (sat.AllOk)
                    {
                        sat.SetCanvas(canvasWidth, canvasHeight);
                        sat.MonStation = _monStation;
                        sat.Update(time);
                    }
                }
                catch (Exception)
                {
                    error++;
                    sat.AllOk = false;                
                }
            }
            return error;
        }

        public Satellite[] Satellites
        {
            get { return _currentSats; }
        }

        public MonStation MonitorStation
        {
            get { return _monStation; }
        }
    }
}
