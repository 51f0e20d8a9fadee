/*
 * Keeps one static IPlatformFeatures for the whole process. It holds DefaultPlatformFeatures until
 * Initialize swaps in another, so any calls made before Initialize use the default.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;

namespace DRAVEVIO.SmartSensor.Common.DataModels
{
    public static class PlatformFeaturesContainer
    {
        public static IPlatformFeatures Instance { get; private set; } = new DefaultPlatformFeatures();

        public static void Initialize(IPlatformFeatures platformFeatures)
        {
            Instance = platformFeatures;
        }
    }
}
