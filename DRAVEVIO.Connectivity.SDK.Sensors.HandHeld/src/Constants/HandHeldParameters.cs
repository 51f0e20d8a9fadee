using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants
{
    /// <summary>
    /// The hand-held's protocol, framed as CoMo's: one request/notify channel; a frame is byte 0 =
    /// type (bits 4-7), sequence (bits 2-3), end of transfer (bit 1), write request / error answer
    /// (bit 0), byte 1 = subtype, then the payload (little-endian). Records end with a CRC-16
    /// (poly 0x8408, init 0xFFFF, inverted) of the bytes before it. Nameplate (type 1): floats voltage,
    /// current, speed, power, line frequency. RTC (type 2): Unix seconds (uint). Turn off (type
    /// 3). Measurement (type 4): subtype 0 starts it (payload: request type, continuous temperature
    /// 0/1), subtype 1 moves to the next state; the device then notifies subtype 1 states (state,
    /// error, warning), 2 object temperatures (half), 3 battery % and 4 the measurement record:
    /// Unix time (uint), 29 halves and 4 quality bytes in the order of HandHeldDecoder.
    /// </summary>
    internal static class HandHeldParameters
    {
        private static readonly Guid Service = new Guid("8d3a1001-5c1e-4b7a-9f20-6e4b1c2a7d10");

        public static readonly BluetoothFullAddress Channel = new BluetoothFullAddress(Service,
            new Guid("8d3a1101-5c1e-4b7a-9f20-6e4b1c2a7d10"), new Guid("8d3a1102-5c1e-4b7a-9f20-6e4b1c2a7d10"));

        public const string ManufacturerId = "BD06";
        public const byte HardwareVariant = 0x20;
        public const int HardwareVariantIndex = 2;

        public const byte NameplateType = 1;
        public const byte RtcType = 2;
        public const byte TurnOffType = 3;
        public const byte MeasurementType = 4;

        public const byte MeasurementStart = 0;
        public const byte MeasurementNextState = 1;
        public const byte MeasurementState = 1;
        public const byte MeasurementTemperature = 2;
        public const byte MeasurementBattery = 3;
        public const byte MeasurementRecord = 4;

        public const byte ErrorNotSupported = 95;
        public const int NameplateSize = 22;
        public const int MeasurementSize = 68;

        /// <summary>
        /// A guided measurement waits for the user between states.
        /// </summary>
        public static readonly TimeSpan MeasurementTimeout = TimeSpan.FromMinutes(5);
    }
}
