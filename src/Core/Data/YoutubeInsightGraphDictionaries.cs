/*
 * A list of insight charts filled from a statistics XML response. LoadChart parses the XML and
 * throws when public statistics are disabled or not yet available. It then takes the text of
 * root/graph_data as the daily source and of root/html_content as the cumulative source, and
 * passes both to YoutubeHelper.ParseYoutubeStatGraph. The charts that come back are appended to
 * this list. LoadChartFromUrl first fetches the XML through YoutubeHelper.GetYoutubeStatGraph and
 * then calls LoadChart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Web;
using System.IO;
using System.ComponentModel;
using GlobalHelper.Collection;
using QuaveTix.Core.Main;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class YoutubeInsightGraphDictionaries : MTObservableCollection<YoutubeInsightChart>
    {
        public YoutubeInsightGraphDictionaries() { }

        public void LoadChart(string Xml)
        {
            // Parsing runs before the text checks, so malformed XML throws before either message
            // is tested. A missing root element also throws here.
            XDocument doc = XDocument.Parse(Xml);
            XElement ele = doc.Element("root").Element("graph_data");

            // Both messages are matched case-insensitively anywhere in the raw XML text.
            if (Xml.ToLower().Contains("Public statistics have been disabled".ToLower()))
                throw new Exception("Public statistics have been disabled");

            if (Xml.ToLower().Contains("No statistics available yet".ToLower()))
            throw new Exception("No statistics available yet.");


            // A missing graph_data or html_content element leaves its source as an empty string,
            // which is still passed to the parser.
            string dailyPageSource="";

            if (ele != null)
            {
                string jsonValue = ele.Value;
                MemoryStream stream = new MemoryStream(Encoding.Default.GetBytes(jsonValue));
                StreamReader reader = new StreamReader(stream);
                dailyPageSource = jsonValue;
            }

            string cumulativePageSource="";
            ele = doc.Element("root").Element("html_content");
            if (ele != null)
            {
                string jsonValue = ele.Value;
                MemoryStream stream = new MemoryStream(Encoding.Default.GetBytes(jsonValue));
                StreamReader reader = new StreamReader(stream);
                cumulativePageSource = jsonValue;
            }

            // The new charts are appended with AddRange; charts already in the list are not
            // removed, so loading twice gives duplicate charts.
            YoutubeInsightGraphDictionaries Items = YoutubeHelper.ParseYoutubeStatGraph(dailyPageSource, cumulativePageSource);
            base.AddRange(Items);

        }

        /// <summary>
        /// Exceptions from fetching or from LoadChart propagate to the caller.
        /// </summary>
        public void LoadChartFromUrl(string Url)
        {
            string Xml=YoutubeHelper.GetYoutubeStatGraph(Url);
            LoadChart(Xml);
        }

        /// <summary>
        /// Excluded from serialization so that bound handlers are not serialized with the
        /// collection.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string Property)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(Property));
        }
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler ev = this.PropertyChanged;
            if (ev != null)
            {
                var delegates = ev.GetInvocationList();
                foreach (PropertyChangedEventHandler Singlecast in delegates)
                {
                    System.Windows.Threading.DispatcherObject dispatcherObject = Singlecast.Target as System.Windows.Threading.DispatcherObject;
                    if ((dispatcherObject != null) && !dispatcherObject.CheckAccess())
                        dispatcherObject.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, Singlecast, this, new[] { e });
                    else
                        Singlecast(this, e);
                }
            }
        }
               
    }
}
