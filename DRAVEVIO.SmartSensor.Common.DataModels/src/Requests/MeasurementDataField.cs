/*
 * One measurement reading as text with its type code and optional quality index and reason; the
 * Build overloads turn strings, byte arrays, bools and formattable values into that text.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Utils;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class MeasurementDataField
    {
        public string MeasurementTypeCode { get; set; }

        public string Value { get; set; }

        public QualityIndex? QualityIndex { get; set; }

        public QualityReason? QualityReason { get; set; }

        public MeasurementDataField(string measurementTypeCode, string value, QualityIndex? qualityIndex, QualityReason? qualityReason)
        {
            MeasurementTypeCode = measurementTypeCode;
            Value = value;
            QualityIndex = qualityIndex;
            QualityReason = qualityReason;
        }

        public static MeasurementDataField Build(string mesurementTypeCode, string value, QualityIndex? qualityIndex = null, QualityReason? qualityReason = null)
        {
            return new MeasurementDataField(mesurementTypeCode, value, qualityIndex, qualityReason);
        }

        public static MeasurementDataField Build(string mesurementTypeCode, byte[] value, QualityIndex? qualityIndex = null, QualityReason? qualityReason = null)
        {
            // Writes the bytes as hex with the dashes removed, so {0x0A, 0xFF} gives "0AFF"; an
            // empty array gives an empty string.
            return new MeasurementDataField(mesurementTypeCode, BitConverter.ToString(value).Replace("-", string.Empty), qualityIndex, qualityReason);
        }

        public static MeasurementDataField Build(string mesurementTypeCode, bool value, QualityIndex? qualityIndex = null, QualityReason? qualityReason = null)
        {
            // Bool is not IFormattable, so this overload handles it and takes the text from
            // StringUtils.GetNumberAnalogueFromBool.
            return new MeasurementDataField(mesurementTypeCode, StringUtils.GetNumberAnalogueFromBool(value), qualityIndex, qualityReason);
        }

        public static MeasurementDataField Build<T>(string mesurementTypeCode, T value, QualityIndex? qualityIndex = null, QualityReason? qualityReason = null)
            where T : IFormattable
        {
            // Formattable values go through StringUtils.ToDecimalString; a null value or a null
            // result becomes an empty string, so Value is never null here.
            var text = (value != null ? StringUtils.ToDecimalString(value) : null) ?? string.Empty;
            return new MeasurementDataField(mesurementTypeCode, text, qualityIndex, qualityReason);
        }
    }
}
