/*
 * Holds the app's fixed settings: backend API version and URLs, supported languages, map tile
 * server, sign-in values, push notification settings and app keys. Most values are compile-time
 * constants. ApiUrl, NotificationConnectionString and IsRequestSupportEnabled are instead computed
 * from HostLocation. HostLocation stays null until SetHostingLocation is called, so code that
 * reads ApiUrl before then gets null.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Configurations
{
#pragma warning disable S1118 // Utility classes should not have public constructors

    public static class Configuration
    {
        /// <summary>
        /// Appended to both API base URLs, so changing it moves every backend call to another API
        /// version. Because it is a const, other assemblies copy the value when they are compiled
        /// and only see a change after they are rebuilt.
        /// </summary>
        public const string BackendApiVersion = "V8_7";

        public const string DefaultLanguage = "en";

        /// <summary>
        /// Exposed through SupportedLanguages, which refers to this same array instance.
        /// </summary>
        private static readonly string[] _languages = { "de", "en", "es", "fr", "it", "ja", "ko", "pl", "pt", "ro", "ru", "sv", "zh", "zh-Hant" };

        public static readonly string[] SupportedLanguages = _languages;

        private const string MapBoxAccessToken = "<MAPBOX_ACCESS_TOKEN>";
        /// <summary>
        /// Concatenated at compile time from the tile URL template and the token; the {z}, {x} and
        /// {y} placeholders are kept literally in the string.
        /// </summary>
        public const string MapTileServer = "https://api.mapbox.com/styles/v1/example-user/example-style/tiles/256/{z}/{x}/{y}?access_token=" + MapBoxAccessToken;

        public const string SyncfusionLicenseKey = "<SYNCFUSION_LICENSE_KEY>";

        public const string AuthRedirectBaseUri = "com.example.smartsensor";
        public const string AuthRedirectDataHost = "oauth";

        public const BuildConfigurationType BuildConfiguration = BuildConfigurationType.Production;

        public const string AuthClientId = "<AUTH_CLIENT_ID>";

        public const string KeySet = "{\"keys\":[{\"kty\":\"RSA\",\"e\":\"AQAB\",\"use\":\"sig\",\"kid\":\"<KEY_ID>\",\"alg\":\"RS256\",\"n\":\"<RSA_MODULUS>\"}]}";

        public const string Issuer = "https://iam.smartsensor.example/oauth2/token";

        public const string RootEndpoint = @"https://api.iam.smartsensor.example/oidc";

        public const string LogoutUri = "https://iam.smartsensor.example/oidc/logout";

        public static string NotificationHubName
        {
            get
            {
                // A null HostLocation is not China, so it takes the else branch.
                if (HostLocation == HostingLocation.China)
                {
                    return "SmartSensor-nh-prod-01";
                }
                else
                {
                    return "SmartSensor-nh-prod-01";
                }
            }
        }

        public static string NotificationConnectionString
        {
            get
            {
                // A null HostLocation is not China, so the global connection string is returned
                // before any location has been set.
                if (HostLocation == HostingLocation.China)
                {
                    return "Endpoint=sb://smartsensor-nh-cn.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<SHARED_ACCESS_KEY_CHINA>";
                }
                else
                {
                    return "Endpoint=sb://smartsensor-nh-global.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<SHARED_ACCESS_KEY_GLOBAL>";
                }
            }
        }

        public const string ApiUrlGlobal = @"https://api.smartsensor.example/" + BackendApiVersion;
        public const string ApiUrlChina = @"https://api.smartsensor-cn.example/" + BackendApiVersion;

        public static string ApiUrl
        {
            get
            {
                // Null until SetHostingLocation runs; after that Global maps to the global URL and
                // every other location maps to the China URL.
                if (HostLocation is null)
                    return null;

                return HostLocation == HostingLocation.Global ? ApiUrlGlobal : ApiUrlChina;
            }
        }

        /// <summary>
        /// The null check is needed because a null nullable enum compared with != Global is true;
        /// without it, support would be enabled before any location is chosen.
        /// </summary>
        public static bool IsRequestSupportEnabled => HostLocation != null && HostLocation != HostingLocation.Global;

        /// <summary>
        /// The only writer of HostLocation, since its setter is private. It can be called again to
        /// switch location, and the computed properties follow at once.
        /// </summary>
        public static void SetHostingLocation(HostingLocation hostingLocation) => HostLocation = hostingLocation;

        public static bool IsDebugMode => false;

        public const string AppCenterAndroidId = "<APPCENTER_ANDROID_ID>";
        public const string AppCenterIosId = "<APPCENTER_IOS_ID>";

        public const string NotificationBaiduApiKey = "<BAIDU_API_KEY>";

        public static HostingLocation? HostLocation { get; private set; }
    }

#pragma warning restore S1118 // Utility classes should not have public constructors
}
