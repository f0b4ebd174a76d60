using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Game
{
    /// <summary>csv.string: the texts of string.csv, UTF-8, a line a key, cells split by tabs:
    /// StringId, En, Zh_CHS, Zh_TW, Ja, Ko, Pt, It, Hu, Fr, Es, De, Ru. The first line names the columns.</summary>
    public class StringFileReader
    {
        public List<string[]> Lines { get; private set; }

        public bool ReadFile(string path)
        {
            Stream stream = Utility.Export.CustomFileReader.OpenFile(path);
            if (stream == null)
            {
                return false;
            }
            Lines = new List<string[]>();
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line = reader.ReadLine();
                if (line == null)
                {
                    return false;
                }
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length > 0)
                    {
                        Lines.Add(line.Split('\t'));
                    }
                }
            }
            return true;
        }
    }
}
