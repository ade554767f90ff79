// Stand-in for the host program's database: the objects and their data, kept in an XML file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DalleRex.PhocusSMS.BusinessObjects;
using PrimeWorks.CommonData;

namespace PrimeWorks.DataBaseLibrary
{
    public delegate void RemovePWObjectEventHandler(object sender, PWObjectEventArgs e);
    public delegate void RenamePWObjectEventHandler(object sender, RenamePWObjectEventArgs e);
    public delegate void OnDataUpdatedEventHandler(object sender, PWObjectEventArgs e);

    public class DataBase
    {
        public event RemovePWObjectEventHandler OnRemovePWObjectEventHandler;
        public event RenamePWObjectEventHandler OnRenamePWObjectEventHandler;
        public event OnDataUpdatedEventHandler OnDataUpdatedEventHandler;

        public List<PWObject> Objects = new List<PWObject>();
        private string m_FileName;

        public static DataBase Load(string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName))
            {
                DataBase dataBase = (DataBase)new XmlSerializer(typeof(DataBase)).Deserialize(reader);
                dataBase.m_FileName = fileName;
                return dataBase;
            }
        }

        private void Save()
        {
            using (StreamWriter writer = new StreamWriter(m_FileName))
            {
                new XmlSerializer(typeof(DataBase)).Serialize(writer, this);
            }
        }

        public PWObject GetPWObject(string name)
        {
            return Objects.Find(o => o.Name == name);
        }

        public EventData GetEventData(PWObject pwObject)
        {
            return pwObject.EventData;
        }

        public object GetLoggedObject(PWObject pwObject, Type type)
        {
            return type == typeof(DataReportResponseData) ? pwObject.DataReport : null;
        }

        public string GetConfig(PWObject pwObject)
        {
            return pwObject.Config;
        }

        public void SetConfig(PWObject pwObject, string config)
        {
            pwObject.Config = config;
            Save();
        }

        public void Remove(PWObject pwObject)
        {
            Objects.Remove(pwObject);
            Save();
            OnRemovePWObjectEventHandler?.Invoke(this, new PWObjectEventArgs(pwObject));
        }

        public void Rename(PWObject pwObject, string name)
        {
            string oldName = pwObject.Name;
            pwObject.Name = name;
            Save();
            OnRenamePWObjectEventHandler?.Invoke(this, new RenamePWObjectEventArgs(pwObject, oldName));
        }

        public void AddAlarm(PWObject pwObject, int leakageConfidenceFactor)
        {
            EventDataBlock block = new EventDataBlock();
            block.EventDataEntries.Add(new PhocusAlarmEventEntry { EventType = EventType.PHOCUS_ALARM_EVENT, EventTime = DateTime.Now, LeakageConfidenceFactor = leakageConfidenceFactor });
            pwObject.EventData = pwObject.EventData ?? new EventData();
            pwObject.EventData.EventDataBlocks.Add(block);
            Save();
            OnDataUpdatedEventHandler?.Invoke(this, new PWObjectEventArgs(pwObject));
            pwObject.RaiseEvent();
        }
    }
}
