/*
 * Maps file extensions to MIME types and supplies the list of picker file types for each platform.
 */
using CynoTo.Strings;

namespace CynoTo.Helpers
{
    public class FileHelper
    {
        /// <summary>
        /// Expects the extension with its leading dot and matches it in lowercase, so ".JPG" gives
        /// "image/jpeg"; an unknown extension returns null.
        /// </summary>
        public static string GetFileType(string extension)
        {
            //https://www.iana.org/assignments/media-types/media-types.xhtml#image
            var mimetypes = new Dictionary<string, string>
            {
                {".mp4","video/mp4" },
                {".m4a","audio/m4a" },
                {".opus","audio/opus" },
                {".mp3","audio/mp3" },
                {".jpg","image/jpeg" },
                {".png","image/png" },
                {".gif","image/gif" },
                {".jpeg","image/jpeg" },
                {".mov","video/quicktime" },
                {".doc","application/msword" },
                {".pdf","application/pdf" },
            };

            return mimetypes.Where(x => x.Key == extension.ToLower()).FirstOrDefault().Value;
        }
        /// <summary>
        /// Android, detected by a case-insensitive name check, gets MIME types; every other
        /// platform gets uniform type identifiers for images, audio and video.
        /// </summary>
        public static string[] GetTypesByPlatform()
        {
            if (Device.RuntimePlatform.ToLower().Equals("android"))
            {
                return new string[] { "video/mp4", "audio/opus", "audio/mp3", "audio/m4a", "audio/mp4", "audio/ogg", "audio/*", "application/msword", "application/pdf" };
            }
            else
            {
                return new string[] { "public.image", "public.audio", "public.movie", "public.video" };
            }
        }
    }
}
