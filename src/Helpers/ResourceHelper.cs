/*
 * Builds Image views and ImageSource objects from this assembly's embedded resources, from files
 * or from URIs. GetImageFromResource and GetBackImageFromResource prefix the name with
 * "CynoTo.Resources.Images.". GetImageSourceFromResource and GetImageSource pass the name through
 * unchanged, so they need the full resource name.
 */
using CynoTo.Models.Request;

namespace CynoTo.Helpers
{
    public class ResourceHelper
    {
        public static Image GetImageFromResource(string imageName, int width = 0, int height = 0)
        {
            ImageSource imageSource = ImageSource.FromResource($"CynoTo.Resources.Images.{imageName}", typeof(ResourceHelper).Assembly);

            // A size of 0 means "not set", and that request keeps the Image default. Calling it
            // with width 0 and height 40 sets only HeightRequest to 40.
            if(width == 0 && height == 0)
            {
                return new Image
                {
                    Source = imageSource,
                };
            }else if(width == 0)
            {
                return new Image
                {
                    Source = imageSource,
                    HeightRequest = height,                    
                };
            }else if(height == 0){
                return new Image
                {
                    Source = imageSource,
                    WidthRequest = width,
                };
            }            
            else
            {
                return new Image
                {
                    Source = imageSource,
                    WidthRequest = width,
                    HeightRequest = height,
                };
            }    
        }

        public static ImageSource GetImageSourceFromResource(string imageName)
        {
            // This is the same call as GetImageSource. No prefix is added here.
            return ImageSource.FromResource(imageName, typeof(ResourceHelper).Assembly);
        }

        public static ImageSource GetImageSource(string imageName)
        {
            return ImageSource.FromResource(imageName, typeof(ResourceHelper).Assembly);
        }

        public static ImageSource GetImageSourceFromFile(string imageName)
        {
            // The name is resolved as a file path, not as an embedded resource.
            return ImageSource.FromFile(imageName);
        }

        public static ImageSource GetImageSourceFromUri(string urlImage)
        {
            // new Uri throws on a null string or on a relative or malformed one, such as
            // "images/a.png".
            return ImageSource.FromUri(new Uri(urlImage));
        }

        public static Image GetBackImageFromResource(string imageName)
        {
            ImageSource imageSource = ImageSource.FromResource($"CynoTo.Resources.Images.{imageName}", typeof(ResourceHelper).Assembly);

            // The image gets a fixed 15 by 15 size and is centred on both axes.
            return new Image
            {
                Source = imageSource,
                WidthRequest = 15,
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
        }
    }
}
