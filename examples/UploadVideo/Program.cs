/*
 * Uploads one file for one account with YoutubeUploader, waits until it stops running, prints the
 * item's Status and VideoUrl, then what GetVideoDetail reads back for that url.
 */
using System;
using System.Threading;
using QuaveTix.Core.Data;
using QuaveTix.Core.Main;

namespace UploadVideo
{
    static class Program
    {
        static int Main(string[] args)
        {
            // Five arguments are required, and a sixth, DESCRIPTION, is optional and becomes ""
            // when it is absent; exit code 2 marks wrong usage.
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: UploadVideo.exe USER PASSWORD FILE TITLE CATEGORY [DESCRIPTION]");
                return 2;
            }
            var account = new YoutubeAccount() { Username = args[0], Password = args[1] };
            var item = new YoutubeUploadItem() { VideoFile = args[2], Title = args[3], Category = args[4], Description = args.Length > 5 ? args[5] : "" };

            var uploader = new YoutubeUploader(null);
            uploader.StartUploadingVideos(new[] { account }, new[] { item });
            // The loop waits, checking every 100 ms, until the uploader no longer reports Running,
            // and only then reads the item's results.
            while (uploader.Running)
                Thread.Sleep(100);

            Console.WriteLine("Status:      " + item.Status);
            Console.WriteLine("VideoUrl:    " + item.VideoUrl);
            // VideoUrl starts as "", so an empty value means no url was set; the program exits
            // with 1 and skips the detail lookup.
            if (item.VideoUrl == "")
                return 1;

            var detail = YoutubeHelper.GetVideoDetail(item.VideoUrl);
            Console.WriteLine("Title:       " + detail.Title);
            Console.WriteLine("Description: " + detail.Description);
            Console.WriteLine("Category:    " + detail.Category);
            Console.WriteLine("Uploader:    " + detail.UploaderName);
            // The date is printed in UTC in the sortable "u" pattern, yyyy-MM-dd HH:mm:ssZ.
            Console.WriteLine("Published:   " + detail.PublishedDate.ToUniversalTime().ToString("u"));
            return 0;
        }
    }
}
