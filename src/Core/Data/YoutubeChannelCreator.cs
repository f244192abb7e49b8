// The channel dialog only declares a field of this type and calls nothing on it.
namespace QuaveTix.Core.Data
{
    public class YoutubeChannelCreator
    {
    }
}
