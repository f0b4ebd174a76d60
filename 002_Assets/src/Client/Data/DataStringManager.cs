namespace Game
{
    public class DataStringManager : DataTableManager<DataStringManager, DataString>
    {
        /// <summary>The texts come from csv.string, a row a line.</summary>
        public override void CorrectString(StringFileReader reader)
        {
            foreach (string[] line in reader.Lines)
            {
                DataList.Add(new DataString(line));
            }
        }

        public DataString GetDataByStringId(string stringId)
        {
            return DataList.Find(data => data.StringId == stringId);
        }
    }
}
