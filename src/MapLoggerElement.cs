using System;
using System.Collections.Generic;
using PrimeWorks.CommonData;
using DalleRex.PhocusSMS.BusinessObjects;

namespace Valmebex.Mapping
{
    public class MapLoggerElement
    {
        // The MapLogger element as PWObject
        private PWObject m_PWObject;

        // The alarms of the mapLogger
        private EventData m_EventData;

        // The latest reading information of the mapLogger
        private DataReportResponseData m_DataReportResponseData = null;

        // The javascript String information that will be passed to the API
        private string m_lastMessageTime = "";
        /// <summary>
        /// Both stay empty until CalculateLastMessageDetails finds a reading or an alarm.
        /// </summary>
        private string m_lastMessageLCF = "";

        /// <summary>
        /// Hidden so callers must supply a logger and its object.
        /// </summary>
        private MapLoggerElement()
        {

        }

        public MapLoggerElement(MapLogger mapLogger, PWObject pwObject)
        {
            m_PWObject = pwObject;
            // Event data is loaded only for TEXT_EVENT_DATA objects and the report only for
            // XML_DATA, so at most one of them is non-null.
            m_EventData = (pwObject.DataObjectType == ObjectType.TEXT_EVENT_DATA)? mapLogger.GetDatabase().GetEventData(pwObject) : null;
            m_DataReportResponseData = IsDataReport() ? (DataReportResponseData)mapLogger.GetDatabase().GetLoggedObject(m_PWObject, typeof(DataReportResponseData)) : null;
        }

        public string LastMessageTime()
        {
            return m_lastMessageTime;
        }

        public string LastMessageLCF()
        {
            return m_lastMessageLCF;
        }

        public bool IsDataReport()
        {
            return m_PWObject.DataObjectType == ObjectType.XML_DATA;
        }

        public bool IsAlarm()
        {
            if (m_EventData == null)
            {
                return false;
            }
            foreach (EventDataBlock block in m_EventData.EventDataBlocks)
            {

                foreach (EventEntry entry in block.EventDataEntries)
                {
                    if (entry.EventType == EventType.PHOCUS_ALARM_EVENT)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public string GetName()
        {
            return m_PWObject.Name;
        }

        public PWObject GetPWObject()
        {
            return m_PWObject;
        }

        override public string ToString()
        {
            return GetType().Name + "{" + GetName() + " " + m_PWObject.DataObjectType.ToString() + "}";
        }

        public void CalculateLastMessageDetails()
        {
            // If data report, get all readings and take the latest one (the last in the array)
            if (m_DataReportResponseData != null && m_DataReportResponseData.Site.DataReportResults.Length > 0)
            {
                DataReportResponseData.SiteWrapper.DataReportResult lastReport = m_DataReportResponseData.Site.DataReportResults[m_DataReportResponseData.Site.DataReportResults.Length - 1];

                // Milliseconds since 1970-01-01, as JavaScript dates use; a reading at 1970-01-02
                // 00:00 gives 86400000.
                m_lastMessageTime = ((lastReport.ReadingDate - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString();
                m_lastMessageLCF = lastReport.LCF.ToString();
            }

            // If EventData, get all alarms and take the latest one (the latest time)
            if (m_EventData != null)
            {
                // Not cleared between blocks, so after each block with alarms the fields hold the
                // latest alarm seen so far across all blocks.
                List<EventEntry> alarms = new List<EventEntry>();

                foreach (EventDataBlock block in m_EventData.EventDataBlocks)
                {

                    foreach (EventEntry entry in block.EventDataEntries)
                    {
                        if (entry.EventType == EventType.PHOCUS_ALARM_EVENT)
                        {
                            // Alarm entries must be PhocusAlarmEventEntry, or the later cast
                            // throws InvalidCastException.
                            alarms.Add(entry);
                        }
                    }

                    // Nothing to sort until an alarm is found; if none ever is, the fields keep
                    // their earlier values.
                    if (alarms.Count == 0)
                    {
                        continue;
                    }

                    // Sort the events by time to get the latest
                    alarms.Sort((x, y) => x.EventTime.CompareTo(y.EventTime));

                    

                    // The most recent alarm
                    PhocusAlarmEventEntry lastAlarm = (PhocusAlarmEventEntry)alarms[alarms.Count - 1];

                    // Save the alarms LeakageConfidenceFactor
                    m_lastMessageLCF = lastAlarm.LeakageConfidenceFactor.ToString();

                    // Save the time of the alarm
                    m_lastMessageTime = ((lastAlarm.EventTime - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString();
                }

                


            }
        }

        // Build a String to be used as a replacement for the Javascript Logger element
        public string ToJavaScriptString()
        {
            // Fields are name, type, time and LCF, each followed by the separator, so the string
            // ends with one; an unset time or LCF leaves an empty field.
            return GetName() + Map.SplitCharacter() + m_PWObject.DataObjectType.ToString() + Map.SplitCharacter() + m_lastMessageTime + Map.SplitCharacter() + m_lastMessageLCF + Map.SplitCharacter();
        }

    }
}
