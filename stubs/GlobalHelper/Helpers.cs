/*
 * Stand-in for the helper library's small static helpers: message box, open-file dialog, text and
 * CSV handling, word counting and the JavaScript time stamps that ajax requests use.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using Microsoft.VisualBasic.FileIO;

namespace GlobalHelper
{
    public static class MessageBoxCustom
    {
        public static void Information(string message)
        {
            MessageBox.Show(message, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }

    public static class FileHandling
    {
        /// <summary>
        /// Returns the chosen file, or "" when the dialog is cancelled.
        /// </summary>
        public static string GetOpenFileNameS(string title, string filter)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Title = title, Filter = filter };
            return dialog.ShowDialog() == true ? dialog.FileName : "";
        }
    }

    public static class TextProcessing
    {
        public static string UrlEncode(string text)
        {
            return WebUtility.UrlEncode(text ?? "");
        }

        public static string StripHTMLTags(string html)
        {
            return Regex.Replace(html ?? "", "<[^>]*>", "");
        }
    }

    public static class TextHelper
    {
        /// <summary>
        /// The text between the first start delimiter and the next end delimiter after it; "" when
        /// either is missing.
        /// </summary>
        public static string GetTextBetweenDelimiters(string text, string start, string end)
        {
            int from = text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0)
                return "";
            from += start.Length;
            int to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from, to - from);
        }
    }

    public static class DateTimeAjax
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Milliseconds since 1970 UTC.
        /// </summary>
        public static long GetCurrentAjaxTime()
        {
            return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
        }

        public static DateTime JavaTimeStampToDateTime(double milliseconds)
        {
            return Epoch.AddMilliseconds(milliseconds).ToLocalTime();
        }
    }

    public static class CSVHelper
    {
        /// <summary>
        /// Splits one CSV line on the separator, a comma unless given: quoted fields may hold it,
        /// and doubled quotes inside them are undone. A blank line gives no fields.
        /// </summary>
        public static string[] SplitCSV(string line, string separator = ",")
        {
            using (var parser = new TextFieldParser(new StringReader(line ?? "")))
            {
                parser.SetDelimiters(separator);
                parser.HasFieldsEnclosedInQuotes = true;
                return parser.ReadFields() ?? new string[0];
            }
        }
    }

    public static class WordCounting
    {
        public static int CountWords(string text)
        {
            return (text ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
        }
    }
}
