/*
 * One decoded trend record: timestamp as a raw uint, four per-axis values, skin temperature,
 * quality and CRC.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models
{
    public class CoMoGenericTrendData
    {
        public uint DateTime { get; set; }

        public AxisData VelocityRmsNB { get; set; }

        public AxisData AccRmsNB { get; set; }

        public AxisData KurtosisNB { get; set; }

        public AxisData P2PNB { get; set; }

        public float SkinTemperature { get; set; }

        public uint DataQuality { get; set; }

        public ushort CrcField { get; set; }
    }
}
