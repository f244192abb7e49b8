/*
 * The pages that link to one video, as the backlinks job finds them through a Google search, with
 * the search's result figure.
 */
using System;
using GlobalHelper.Collection;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class Backlink
    {
        public string Url { get; set; }
    }

    [Serializable]
    public class Backlinks : MTObservableCollection<Backlink>
    {
        public long ResultsCount { get; set; }
        public string VideoUrl { get; set; }
    }
}
