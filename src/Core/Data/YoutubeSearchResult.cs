/*
 * One video as YoutubeHelper.ParseVideoObject reads it from a gdata feed entry, a list of them,
 * and an uploader's videos with the channel's totals.
 */
using System;
using GlobalHelper.Collection;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class YoutubeSearchResult
    {
        public DateTime PublishedDate { get; set; }
        public string Url { get; set; }
        public long Likes { get; set; }
        public long Dislikes { get; set; }
        public float Rating { get; set; }
        public string UploaderName { get; set; }
        public string UploaderUrl { get; set; }
        public long Comments { get; set; }
        public long Views { get; set; }
        public long FavoriteCount { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string Keywords { get; set; }
        /// <summary>
        /// The length is held as an int, so it is in whole seconds.
        /// </summary>
        public int DurationSeconds { get; set; }
    }

    /// <summary>
    /// Because it derives from MTObservableCollection, results added from worker threads reach each
    /// UI handler on that handler's own dispatcher.
    /// </summary>
    [Serializable]
    public class YoutubeSearchResults : MTObservableCollection<YoutubeSearchResult>
    {
    }

    /// <summary>
    /// UploaderStats is itself the list of the uploader's videos, and it adds the channel's totals
    /// as properties beside them.
    /// </summary>
    [Serializable]
    public class UploaderStats : YoutubeSearchResults
    {
        public string UploaderName { get; set; }
        public string UploaderUrl { get; set; }
        public long TotalSubscribers { get; set; }
        public long ChannelViews { get; set; }
        public long TotalVideoViews { get; set; }
    }
}
