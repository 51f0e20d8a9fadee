/*
 * Pairs an AppConfigKey with an untyped value, so one configuration entry can hold any type.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Configurations
{
    public class ConfigurationValueDTO : BaseDTO
    {
        public AppConfigKey type { get; set; }
        public object value { get; set; }
    }
}
