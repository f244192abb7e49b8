/*
 * The settings of one keyword tool run: the country's display name, as a key of
 * YoutubeCategories.YoutubeKeywordToolCountries, and the two option flags.
 */
using System;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class YoutubeKeywordSearchHandler
    {
        public string Country { get; set; }
        public bool GetOnlySearchedKeywordsDetails { get; set; }
        public bool UseOtherToolsIfSearchesNotAvailable { get; set; }
    }
}
