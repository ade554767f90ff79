/*
 * Checks the map model without a window: how one logger element reduces data reports or event
 * blocks to a last time, LCF, alarm flag and pipe-separated script string, and how a map saved
 * into a copied sample file loads back. CopySample gives each caller an independent file, so saves
 * never touch the sample shipped in the output folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DalleRex.PhocusSMS.BusinessObjects;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using Valmebex.Mapping;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valmebex.Mapping.Tests
{
    public class MapTests
    {
        internal static string CopySample()
        {
            // GetTempFileName creates the file already, so the copy needs overwrite set to true.
            string fileName = Path.GetTempFileName();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample.xml"), fileName, true);
            return fileName;
        }

        private static MapLoggerElement Element(PWObject pwObject)
        {
            // The element is built against a new, empty DataBase, and its last-message details are
            // worked out once here, before the tests read them.
            MapLoggerElement element = new MapLoggerElement(new MapLogger(pwObject, new DataBase()), pwObject);
            element.CalculateLastMessageDetails();
            return element;
        }

        private static EventEntry Alarm(int day, int lcf)
        {
            return new PhocusAlarmEventEntry { EventType = EventType.PHOCUS_ALARM_EVENT, EventTime = new DateTime(1970, 1, day), LeakageConfidenceFactor = lcf };
        }

        [Fact]
        public void DataReportGivesItsLastReading()
        {
            PWObject pwObject = new PWObject { Name = "L", DataObjectType = ObjectType.XML_DATA, DataReport = new DataReportResponseData() };
            pwObject.DataReport.Site.DataReportResults = new[]
            {
                new DataReportResponseData.SiteWrapper.DataReportResult { ReadingDate = new DateTime(1970, 1, 3), LCF = 5 },
                new DataReportResponseData.SiteWrapper.DataReportResult { ReadingDate = new DateTime(1970, 1, 2), LCF = 7 },
            };
            MapLoggerElement element = Element(pwObject);
            // The reported reading is the last in array order, not the latest date. 2 January 1970
            // is one day after the epoch, so 1 × 86,400,000 ms, and its LCF is 7. The script
            // string is name|type|time|LCF| with the final field empty.
            Assert.Equal("86400000", element.LastMessageTime());
            Assert.Equal("7", element.LastMessageLCF());
            Assert.False(element.IsAlarm());
            Assert.Equal("L|XML_DATA|86400000|7|", element.ToJavaScriptString());
        }

        [Fact]
        public void EventDataGivesTheLatestAlarmAcrossBlocks()
        {
            PWObject pwObject = new PWObject { Name = "L", DataObjectType = ObjectType.TEXT_EVENT_DATA, EventData = new EventData() };
            // With no blocks, the time and LCF fields are empty and there is no alarm.
            Assert.False(Element(pwObject).IsAlarm());
            Assert.Equal("L|TEXT_EVENT_DATA|||", Element(pwObject).ToJavaScriptString());
            pwObject.EventData.EventDataBlocks.Add(new EventDataBlock());
            pwObject.EventData.EventDataBlocks[0].EventDataEntries.Add(Alarm(3, 40));
            pwObject.EventData.EventDataBlocks[0].EventDataEntries.Add(new EventEntry { EventType = EventType.PHOCUS_STATUS_EVENT, EventTime = new DateTime(1970, 1, 9) });
            pwObject.EventData.EventDataBlocks.Add(new EventDataBlock());
            pwObject.EventData.EventDataBlocks[1].EventDataEntries.Add(Alarm(2, 90));
            MapLoggerElement element = Element(pwObject);
            // The newest alarm across both blocks wins: the day-3 alarm, (3 − 1) × 86,400,000 =
            // 172,800,000 ms with LCF 40, beats the day-2 alarm of 90. The later status event on
            // day 9 is ignored.
            Assert.True(element.IsAlarm());
            Assert.Equal("40", element.LastMessageLCF());
            Assert.Equal("172800000", element.LastMessageTime());
        }

        [Fact]
        public void SavedMapLoadsAgainWithoutTheLoggersThatAreGone()
        {
            string fileName = CopySample();
            DataBase dataBase = DataBase.Load(fileName);
            PWObject folder = dataBase.GetPWObject("North district");
            Map map = Map.GetMap(folder, dataBase, 17);
            // A folder with no saved map gives an empty logger list with the controls visible.
            Assert.Empty(map.GetMapLoggers());
            Assert.True(map.m_bControlsVisible);
            foreach (string name in new[] { "Logger 101", "Logger 102" })
            {
                MapLogger mapLogger = new MapLogger(dataBase.GetPWObject(name), dataBase);
                mapLogger.GetCoordinates().m_latitude = 51.5;
                mapLogger.GetCoordinates().m_longitude = -0.125;
                mapLogger.GetCoordinates().m_screenX = 40;
                mapLogger.GetCoordinates().m_screenY = 60;
                map.GetMapLoggers().Add(mapLogger);
            }
            map.m_CenterLatitude = 51.25;
            map.m_Zoom = 12;
            map.Save();
            // Logger 101 is removed after the save. Reloading the file then yields only Logger
            // 102, with its coordinates, centre and zoom as saved.
            dataBase.Remove(dataBase.GetPWObject("Logger 101"));


            dataBase = DataBase.Load(fileName);
            map = Map.GetMap(dataBase.GetPWObject("North district"), dataBase, 17);
            MapLogger loaded = Assert.Single(map.GetMapLoggers());
            Assert.Equal("Logger 102", loaded.GetPWObject().Name);
            Assert.Equal(-0.125, loaded.GetCoordinates().m_longitude);
            Assert.Equal(60, loaded.GetCoordinates().m_screenY);
            Assert.Equal(51.25, map.m_CenterLatitude);
            Assert.Equal(12, map.m_Zoom);
        }
    }
}
