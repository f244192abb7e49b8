/*
 * A YouTube account that signs in: the dialog's Profile, a comment's Account and the uploader's
 * accounts.
 */
using System;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class YoutubeAccount
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
