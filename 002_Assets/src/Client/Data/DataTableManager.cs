using System.Collections.Generic;

namespace Game
{
    /// <summary>The rows of one table of csv.byte: after the table's name, a row count, then the rows one after another,
    /// each as its row class reads it.</summary>
    public class DataTableManager<TManager, TData> : Utility.Export.IDynamicData
        where TManager : new()
        where TData : Utility.Export.IDynamicData, new()
    {
        private static readonly TManager m_Instance = new TManager();

        private readonly List<TData> m_DataList = new List<TData>();

        public static TManager Instance
        {
            get { return m_Instance; }
        }

        public List<TData> DataList
        {
            get { return m_DataList; }
        }

        public int Count
        {
            get { return m_DataList.Count; }
        }

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            m_DataList.Clear();
            int count = packet.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                TData data = new TData();
                data.Deserialize(packet);
                m_DataList.Add(data);
            }
        }

        public virtual void CorrectString(StringFileReader reader)
        {
            foreach (TData data in m_DataList)
            {
                data.CorrectString(reader);
            }
        }
    }
}
