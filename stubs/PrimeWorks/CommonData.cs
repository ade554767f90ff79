// Stand-in for the host program's object model: the database objects that a map shows.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DalleRex.PhocusSMS.BusinessObjects;

namespace PrimeWorks.CommonData
{
    public enum ObjectType { FOLDER, TEXT_EVENT_DATA, XML_DATA }

    public class EventData
    {
        public List<EventDataBlock> EventDataBlocks = new List<EventDataBlock>();
    }

    public class PWObject
    {
        public delegate void OnDragStartDelegate(PWObject pwObject);
        public delegate void OnLoggerClickDel(PWObject pwObject);
        public delegate void OnEventDelegate(PWObject pwObject, EventData eventData);

        public static event OnDragStartDelegate OnDragStart;
        public static event OnLoggerClickDel OnLoggerClicked;
        public event OnEventDelegate OnEvent;

        [XmlAttribute] public string Name;
        [XmlAttribute] public ObjectType DataObjectType;
        public EventData EventData;
        public DataReportResponseData DataReport;
        // The text that a plug-in keeps for this object (DataBase.GetConfig / SetConfig).
        public string Config;

        public bool CanDragToMap()
        {
            return DataObjectType != ObjectType.FOLDER;
        }

        public void RaiseDragStart()
        {
            OnDragStart?.Invoke(this);
        }

        public void RaiseLoggerClicked()
        {
            OnLoggerClicked?.Invoke(this);
        }

        public void RaiseEvent()
        {
            OnEvent?.Invoke(this, EventData);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class PWObjectEventArgs : EventArgs
    {
        public PWObject PWObject;

        public PWObjectEventArgs(PWObject pwObject)
        {
            PWObject = pwObject;
        }
    }

    public class RenamePWObjectEventArgs : PWObjectEventArgs
    {
        public string OldName;

        public RenamePWObjectEventArgs(PWObject pwObject, string oldName) : base(pwObject)
        {
            OldName = oldName;
        }
    }
}
