/*
 * Carries four auto-properties for a registered asset: ID, name, serial number and sensor
 * identifier.
 */
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class AssetRegistered
    {
        public int AssetID { set; get; }
        public string AssetName { get; set; }
        public string SerialNumber { get; set; }
        public string SensorIdentifier { get; set; }
    }

}
