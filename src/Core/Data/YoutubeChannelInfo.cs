/*
 * The channels to create for an account, as the channel dialog gathers them: one channel a line,
 * written as name or name,category, either typed into the dialog or read from a CSV file with the
 * same two columns, split on the dialog's separator. Names and categories are trimmed, and a line
 * with no name is skipped.
 */
using System;
using System.IO;
using System.Linq;
using GlobalHelper;
using GlobalHelper.Collection;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class YoutubeChannelInfo
    {
        public string ChannelName { get; set; }
        public string Category { get; set; }
    }

    [Serializable]
    public class YoutubeChannelInfoCollection : MTObservableCollection<YoutubeChannelInfo>
    {
        public YoutubeAccount ParentAccount { get; set; }

        public void LoadLines(string[] lines, string separator = ",")
        {
            foreach (var line in lines)
            {
                string[] ss = CSVHelper.SplitCSV(line, separator);
                if (ss.Length == 0 || ss[0].Trim() == "")
                    continue;
                this.Add(new YoutubeChannelInfo() { ChannelName = ss[0].Trim(), Category = ss.Length > 1 ? ss[1].Trim() : "" });
            }
        }

        /// <summary>
        /// Fields are split on the given separator, and the first row is skipped when
        /// FirstRowHasHeader says it is a header.
        /// </summary>
        public void LoadFile(string filename, string separator, bool FirstRowHasHeader)
        {
            LoadLines(File.ReadAllLines(filename).Skip(FirstRowHasHeader ? 1 : 0).ToArray(), separator);
        }
    }
}
