// Stand-in for the host's logger data: alarm events and data reports.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DalleRex.PhocusSMS.BusinessObjects
{
    public enum EventType { PHOCUS_ALARM_EVENT, PHOCUS_STATUS_EVENT }

    [XmlInclude(typeof(PhocusAlarmEventEntry))]
    public class EventEntry
    {
        public EventType EventType;
        public DateTime EventTime;
    }

    public class PhocusAlarmEventEntry : EventEntry
    {
        public int LeakageConfidenceFactor;
    }

    public class EventDataBlock
    {
        public List<EventEntry> EventDataEntries = new List<EventEntry>();
    }

    public class DataReportResponseData
    {
        public SiteWrapper Site = new SiteWrapper();

        public class SiteWrapper
        {
            public DataReportResult[] DataReportResults = new DataReportResult[0];

            public class DataReportResult
            {
                public DateTime ReadingDate;
                public int LCF;
            }
        }
    }
}
