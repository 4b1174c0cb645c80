using System;
using Zeptomoby.OrbitTools;

namespace welrelia.Selvenix
{
    public class QualeVo
    {

        private Satellite[] _currentSats;
        private MonStation _monStation;

        /// <summary>
        /// Satellites load before the station; the returned count is the number of satellites in
        /// the data file, not an error count.
        /// </summary>
        public int LoadData()
        {
            int loadError = LoadCurrentSatillites();
            _monStation = MonStation.Load();
            return loadError;
        }


        /// <summary>
        /// Loads the names of the ultimate choice of satellites
        /// </summary>
        /// <returns>Returns the number of satellites available in the data file</returns>
        private int LoadCurrentSatillites()
        {
            int loadError = 0;
            _currentSats = DataManager.LoadCurrentSatellites(out loadError);
            return loadError;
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

        public Satellite[] Sattelites
        {
            get { return _currentSats; }
        }

        public MonStation MonitorStation
        {
            get { return _monStation; }
        }
    }
}
