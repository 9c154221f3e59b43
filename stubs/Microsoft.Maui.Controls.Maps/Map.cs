// Stands in for Microsoft.Maui.Controls.Maps (no platform map here): a map is the region it shows;
// MoveToRegion moves it, and the user's panning is a MoveToRegion made by the phone stand-in.
using Microsoft.Maui.Maps;

namespace Microsoft.Maui.Controls.Maps
{
    public class Map : View
    {
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}

namespace Microsoft.Maui.Maps
{
    public class MapSpan(Location center, double latitudeDegrees, double longitudeDegrees)
    {
        public Location Center { get; } = center;
        public double LatitudeDegrees { get; } = latitudeDegrees;
        public double LongitudeDegrees { get; } = longitudeDegrees;
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        /// <summary>Nothing to set up: the map needs no platform services here.</summary>
        public static MauiAppBuilder UseMauiMaps(this MauiAppBuilder builder) => builder;
    }
}
