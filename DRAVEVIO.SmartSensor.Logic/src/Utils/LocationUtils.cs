/*
 * Obtains the device position through Xamarin.Essentials and turns it into an address, returning
 * null instead of throwing when location is unavailable. GetCurrentPositionAddressAsync relies on
 * GetCurrentPositionAsync for the coordinates, and both log problems through the shared logger.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class LocationUtils
    {
        /// <summary>
        /// Resolved once at type initialization, so IAppLogger must be registered with
        /// DependencyManager before LocationUtils is first used.
        /// </summary>
        private static readonly IAppLogger _logger = DependencyManager.Resolve<IAppLogger>();

        public static async Task<Location> GetCurrentPositionAsync()
        {
            Location location = null;
            try
            {
                // When permission or the location service is off, no request is made and null is
                // returned.
                var isLocationPermittedAndServiceEnabled = await CrossPermissionsManager.Instance.CheckLocationSettingsAsync();

                if (isLocationPermittedAndServiceEnabled)
                {
                    // Requests medium accuracy with the configured default timeout. Any exception
                    // thrown here is caught below and also yields null.
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = System.TimeSpan.FromMilliseconds(DependencyManager.Resolve<IConfiguration>().DefaultTimeoutMs)
                    });
                }
            }
            catch (System.Exception e)
            {
                _logger.Log("No Location available: " + e);
            }

            return location;
        }

        public static async Task<Placemark> GetCurrentPositionAddressAsync()
        {
            var location = await GetCurrentPositionAsync();

            // Null covers denied permission, a disabled service and failed lookups alike, so the
            // cause shows only in the log.
            if (location == null)
            {
                _logger.Log("No GPS");
                return null;
            }

            try
            {
                var placemarks = await Geocoding.GetPlacemarksAsync(location);

                if (placemarks == null || !placemarks.Any())
                {
                    _logger.Log("Unable to find adress");
                    return null;
                }

                // Only the first placemark is used when geocoding returns several.
                return placemarks.First();
            }
            catch (FeatureNotSupportedException)
            {
                _logger.Log("Geocoding.GetPlacemarksAsync(location) failed due to FeatureNotSupportedException.");
                return null;
            }
            catch
            {
                // Eating exception here in order to not break GetCurrentPositionAddressAsync during location permission revoke from device settings
                return null;
            }
        }
    }
}
