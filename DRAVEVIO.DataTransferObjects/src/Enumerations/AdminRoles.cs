using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines the Admin Role of a User
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AdminRoles
    {
        /// <summary>
        /// Ordered by privilege: 1 can view, 2 can view and edit.
        /// </summary>
        Undefined = 0,
        SuperViewer = 1, // can view
        SuperAdmin = 2 // can view and edit
    }
}
