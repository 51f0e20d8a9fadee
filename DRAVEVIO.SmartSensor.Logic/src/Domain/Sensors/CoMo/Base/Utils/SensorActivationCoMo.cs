/*
 * Decides how a CoMo sensor can be activated and checks sensor IDs, including IDs carried in a QR
 * code. NFC is offered as the only activation method when the device supports it. A QR code must
 * be an absolute URI whose SN query value passes the same ID check used for typed IDs.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    public class SensorActivationCoMo : ISensorActivation
    {
        private const int SensorIdMinLength = 10;
        private const int SensorIdMaxLength = 14;
        private const string SensorIdKey = "SN";

        private readonly INfcService _nfcService;

        public SensorActivationCoMo(SensorTypeKey sensorType, INfcService nfcService)
        {
            Key = sensorType;
            _nfcService = nfcService;
        }

        /// <summary>
        /// The firmware version is ignored; the list is empty without NFC support and holds only
        /// Nfc otherwise.
        /// </summary>
        public List<ActivationMethod> GetActivationMethods(string firwareVersion)
        {
            List<ActivationMethod> res = new List<ActivationMethod>();

            if (_nfcService.IsSupported())
                res.Add(ActivationMethod.Nfc);

            return res;
        }

        public bool IsSensorIdMatching(string sensorId)
        {
            // The leading 'C' is itself a hex digit, so the whole ID must parse as hex:
            // "C0123456789A" has 12 characters and passes, "C12" is too short, and "CX23456789"
            // fails the parse.
            return sensorId != null && sensorId.StartsWith('C') && sensorId.Length >= SensorIdMinLength && sensorId.Length <= SensorIdMaxLength &&
                   long.TryParse(sensorId, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
        }

        public string GetSensorIdFromQrCode(string qrCode)
        {
            if (Uri.IsWellFormedUriString(qrCode, UriKind.Absolute))
            {
                var uri = new Uri(qrCode);
                var uriQuery = HttpUtility.ParseQueryString(uri.Query);

                // Get returns null when SN is absent, which IsSensorIdMatching rejects, so the
                // method returns null.
                var id = uriQuery.Get(SensorIdKey);
                return IsSensorIdMatching(id) ? id : null;
            }

            return null;
        }

        public SensorTypeKey Key { get; }
    }
}
