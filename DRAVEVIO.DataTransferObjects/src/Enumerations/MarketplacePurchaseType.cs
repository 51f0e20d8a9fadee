using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Contract is 0, so an unset value reads as Contract.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    /// <summary>
    /// Enum to keep track of the FAST/SpareSensor specific MarketplacePurchase data.
    /// </summary>
    public enum MarketplacePurchaseType
    {
        /// <summary>
        /// Initial Purchase request call back from Marketplace.
        /// </summary>
        Contract = 0,

        /// <summary>
        /// Voucher Purchase request call back from Marketplace.
        /// </summary>
        Voucher = 1,

        /// <summary>
        /// Provision Ambient Request call back from Marketplace.
        /// </summary>
        ProvisionAmbient = 2,

        /// <summary>
        /// CloudIntetrface request call back from Marketplace.
        /// </summary>
        CloudInterfaceAddOn = 3,

        /// <summary>
        /// Cancel contract request call back from Marketplace.
        /// </summary>
        CancelContract = 4,

        /// <summary>
        /// Sensor or Asset Assignment to a sandbox organization request call back from marketplace.
        /// </summary>
        AddToSandbox = 5,

        /// <summary>
        /// Sensor or Asset Unassignment from a sandbox organization request call back from marketplace.
        /// </summary>
        DeleteFromSandbox = 6,

        /// <summary>
        /// Provison a Fleet Unit for Motor Fleet Report.
        /// </summary>
        MotorFleetReport = 7
    }
}
