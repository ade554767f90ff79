using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;

namespace Valmebex.Mapping
{
    /// <summary>
    /// The map of one object: the web map's centre and zoom, and the loggers placed on it. It is
    /// kept as the object's config text: a first line with the centre, zoom and controls state,
    /// then a line for each logger with its name, latitude, longitude and screen place.
    /// </summary>
    public class Map
    {
        public bool m_bControlsVisible = true;
        public MapLogger m_SelectedMapLogger = null;
        public double m_CenterLatitude = 0;
        public double m_CenterLongitude = 0;
        public int m_Zoom;

        private PWObject m_PWObject;
        private DataBase m_DataBase;
        private List<MapLogger> m_MapLoggers = new List<MapLogger>();

        private Map(PWObject pwObject, DataBase dataBase, int zoom)
        {
            m_PWObject = pwObject;
            m_DataBase = dataBase;
            m_Zoom = zoom;
        }

        public static string SplitCharacter()
        {
            return "|";
        }

        /// <summary>
        /// Loads the object's saved map, or makes a new one at the given zoom. A saved logger whose
        /// object no longer exists is left out.
        /// </summary>
        public static Map GetMap(PWObject pwObject, DataBase dataBase, int zoom)
        {
            Map map = new Map(pwObject, dataBase, zoom);
            string config = dataBase.GetConfig(pwObject);
            if (string.IsNullOrEmpty(config))
            {
                return map;
            }
            string[] lines = config.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string[] fields = lines[0].Split(SplitCharacter()[0]);
            map.m_CenterLatitude = double.Parse(fields[0], CultureInfo.InvariantCulture);
            map.m_CenterLongitude = double.Parse(fields[1], CultureInfo.InvariantCulture);
            map.m_Zoom = int.Parse(fields[2], CultureInfo.InvariantCulture);
            map.m_bControlsVisible = bool.Parse(fields[3]);
            for (int i = 1; i < lines.Length; i++)
            {
                fields = lines[i].Split(SplitCharacter()[0]);
                PWObject loggerObject = dataBase.GetPWObject(fields[0]);
                if (loggerObject == null)
                {
                    continue;
                }
                MapLogger mapLogger = new MapLogger(loggerObject, dataBase);
                mapLogger.GetCoordinates().m_latitude = double.Parse(fields[1], CultureInfo.InvariantCulture);
                mapLogger.GetCoordinates().m_longitude = double.Parse(fields[2], CultureInfo.InvariantCulture);
                mapLogger.GetCoordinates().m_screenX = int.Parse(fields[3], CultureInfo.InvariantCulture);
                mapLogger.GetCoordinates().m_screenY = int.Parse(fields[4], CultureInfo.InvariantCulture);
                map.m_MapLoggers.Add(mapLogger);
            }
            return map;
        }

        public List<MapLogger> GetMapLoggers()
        {
            return m_MapLoggers;
        }

        public void Save()
        {
            StringBuilder config = new StringBuilder();
            config.Append(string.Join(SplitCharacter(), m_CenterLatitude.ToString(CultureInfo.InvariantCulture), m_CenterLongitude.ToString(CultureInfo.InvariantCulture), m_Zoom.ToString(CultureInfo.InvariantCulture), m_bControlsVisible.ToString())).Append('\n');
            foreach (MapLogger mapLogger in m_MapLoggers)
            {
                MapLogger.Coordinates coordinates = mapLogger.GetCoordinates();
                config.Append(string.Join(SplitCharacter(), mapLogger.GetPWObject().Name, coordinates.m_latitude.ToString(CultureInfo.InvariantCulture), coordinates.m_longitude.ToString(CultureInfo.InvariantCulture), coordinates.m_screenX.ToString(CultureInfo.InvariantCulture), coordinates.m_screenY.ToString(CultureInfo.InvariantCulture))).Append('\n');
            }
            m_DataBase.SetConfig(m_PWObject, config.ToString());
        }
    }
}
