using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;

namespace Valmebex.Mapping
{
    /// <summary>
    /// One logger placed on a map.
    /// </summary>
    public class MapLogger
    {
        /// <summary>
        /// A latitude and longitude on the web map, and a place in pixels on the map view; a
        /// screen place of 0, 0 means none.
        /// </summary>
        public class Coordinates
        {
            public double m_latitude = 0;
            public double m_longitude = 0;
            public int m_screenX = 0;
            public int m_screenY = 0;
        }

        private PWObject m_PWObject;
        private DataBase m_DataBase;
        private Coordinates m_Coordinates = new Coordinates();

        public MapLogger(PWObject pwObject, DataBase dataBase)
        {
            m_PWObject = pwObject;
            m_DataBase = dataBase;
        }

        public PWObject GetPWObject()
        {
            return m_PWObject;
        }

        public DataBase GetDatabase()
        {
            return m_DataBase;
        }

        public Coordinates GetCoordinates()
        {
            return m_Coordinates;
        }

        public void OnDelete()
        {
            m_Coordinates = new Coordinates();
        }
    }
}
