using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Written to JSON by name, so renaming a member breaks existing clients.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ActivationCodeState
    {
        /// <summary>
        /// Unknown or undefined state -> this means we have not yet defined all states correctly
        /// </summary>
        Undefined,

        /// <summary>
        /// Activation code has been created
        /// </summary>
        New,

        /// <summary>
        /// Activation code has been printed
        /// </summary>
        Printed,

        /// <summary>
        /// Activation code has been handed out to the end customer
        /// </summary>
        Active,

        /// <summary>
        /// Activation code has been spent by the end customer (e.g. when subscription has been renewed)
        /// </summary>
        Spent,

        /// <summary>
        /// Activation code has expired - not used anymore
        /// </summary>
        Expired,

        /// <summary>
        /// Activation code has been disabled manually by someone - not to be used by end customer
        /// </summary>
        Disabled
    }
}
