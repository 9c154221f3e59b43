/*
 * Thin wrappers that create MAUI image sources from a URL, an embedded resource name or a file
 * path.
 */
namespace CynoTo.Helpers
{
    public class ImageHelper
    {
        #region ImageHelper
        /// <summary>
        /// The string must be an absolute URI; the Uri constructor throws otherwise.
        /// </summary>
        public static ImageSource GetImageSourceFromUri(string urlImage)
        {
            return ImageSource.FromUri(new Uri(urlImage));
        }
        public static ImageSource GetImageSourceFromResource(string imageName)
        {
            return ImageSource.FromResource(imageName);
        }
        public static ImageSource GetImageSourceFromFile(string imageName)
        {
            return ImageSource.FromFile(imageName);
        }
        #endregion
    }
}
