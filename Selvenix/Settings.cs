/*
 * Builds the paths of the application's files under a folder in the user's roaming application
 * data, creating folders whenever their paths are requested.
 */
using System;
using System.IO;

namespace welrelia.Selvenix
{
    public class Settings
    {
        public static string SystemName = "SELVENIX Satellite Tracker";
        public static string Version = "1.2";

        /// <summary>
        /// Checked and created on every call, so callers never receive a folder that does not
        /// exist.
        /// </summary>
        public static string GetSystemFolder()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            folder += "\\SELVENIXSatTrack";
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            return folder;
        }
        /// <summary>
        /// Holds the temporary download files made by DataManager.Update.
        /// </summary>
        public static string GetDataFolder()
        {
            string folder = GetSystemFolder() + "\\TLEData";
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            return folder;        
        }

        public static string CurrentSatellitesFilename()
        {
            return GetSystemFolder() + "\\CurrentSats.txt";
        }
        /// <summary>
        /// Despite the .txt name, this file and the station file hold XML written by Serializer;
        /// the current-satellite file holds plain names, one per line.
        /// </summary>
        public static string TleDataFiles()
        {
            return GetSystemFolder() + "\\TleDataFiles.txt";

        }
        public static string MonStationFilename()
        {
            return GetSystemFolder() + "\\MonStation.txt";

        }
        public static string GetSatDataFilename()
        {
            return GetSystemFolder() + "\\SatData.txt";
        }
    }
}
