/*
 * Builds the frames written to the sensor. Each frame opens with a header of three fields written
 * at widths 10, 2 and 6: a fixed prefix, the command value and the encoded complete length. A
 * payload specific to the command follows. Variable requests add an encoded payload length, the
 * variable type and an optional value; PIN requests add an encoded status and the encoded PIN;
 * empty requests stop after the header. The log requests use a different prefix of width 11 with a
 * config command.
 */
using System;
using System.IO;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils
{
    internal class SALTRequestFactory
    {
        internal static byte[] BuildReadVariableRequest(SALTHeaderCommand command, SALTReadVariableRequest request)
        {
            // Reads carry no value, so the defaults give a zero variable length and no value
            // bytes.
            return BuildVariableRequest(command, request.VariableType);
        }

        internal static byte[] BuildWriteVariableRequest(SALTHeaderCommand command, SALTWriteVariableRequest request)
        {
            return BuildVariableRequest(command, request.VariableType, request.VariableLength, request.VariableValue);
        }

        private static byte[] BuildVariableRequest(
            SALTHeaderCommand command, SALTVariableType variableType, byte variableLength = 0, string variableValue = null)
        {
            // Example: variableLength 4 gives payloadLength 5 and completeLength 6. A
            // variableLength of 255 wraps payloadLength to 0 through the unchecked byte cast.
            var payloadLength = (byte)(variableLength + 1);
            var completeLength = payloadLength + 1; // Includes payload length + 1 for the length field itself

            using (var writer = new BinaryWriterExt())
            {
                // Add header
                ((BinaryWriter)writer).Write(BuildHeader(command, completeLength));

                // Write payload length
                writer.Write(SALTEncoder.EncodeByte(payloadLength), 2);

                // Write variable type
                writer.Write(variableType.GetValue(), 2);

                // Add variable value if exists
                if (variableValue != null)
                {
                    // The value is written at its own length. Nothing here checks that length
                    // against variableLength, which alone sets both length fields.
                    writer.Write(variableValue, variableValue.Length);
                }

                return writer.ToArray();
            }
        }

        internal static byte[] BuildPinRequest(SALTPinStatus status, string pin)
        {
            // Fixed whatever pin is passed; the encoded pin is written at whatever length
            // SALTEncoder.EncodePin returns.
            const int completeLength = 5; // Pin Status Enum (2 bytes) + EncodedPin (2 bytes) + 1 more byte always 0
            var statusString = SALTEncoder.EncodeByte((byte)status);
            var encodedPin = SALTEncoder.EncodePin(pin);

            using (var writer = new BinaryWriterExt())
            {
                ((BinaryWriter)writer).Write(BuildHeader(SALTHeaderCommand.PIN, completeLength));
                writer.Write(statusString, statusString.Length);
                writer.Write(encodedPin, encodedPin.Length);
                return writer.ToArray();
            }
        }

        internal static byte[] BuildEmptyRequest(SALTHeaderCommand command)
        {
            using (var writer = new BinaryWriterExt())
            {
                // Same layout as BuildHeader with a complete length of 0, written inline.
                writer.Write("Helloperma", 10);
                writer.Write(command.GetValue(), 2);
                writer.Write(SALTEncoder.EncodeCompleteLength(0), 6);
                return writer.ToArray();
            }
        }

        internal static byte[] BuildDispenseLogRequest()
        {
            using (var writer = new BinaryWriterExt())
            {
                // The dispense log and event log requests differ only in the config command value.
                writer.Write("HelloConfig", 11);
                writer.Write(SALTConfigHeaderCommand.DispenseLog.GetValue(), 2);
                writer.Write(SALTEncoder.EncodeCompleteLength(0), 6);
                return writer.ToArray();
            }
        }

        internal static byte[] BuildEventLogRequest()
        {
            using (var writer = new BinaryWriterExt())
            {
                writer.Write("HelloConfig", 11);
                writer.Write(SALTConfigHeaderCommand.EventLog.GetValue(), 2);
                writer.Write(SALTEncoder.EncodeCompleteLength(0), 6);
                return writer.ToArray();
            }
        }

        /// <summary>
        /// Shared by variable and PIN requests; only the command and the caller's completeLength
        /// vary between frames.
        /// </summary>
        private static byte[] BuildHeader(SALTHeaderCommand command, int completeLength)
        {
            using (var writer = new BinaryWriterExt())
            {
                writer.Write("Helloperma", 10);
                writer.Write(command.GetValue(), 2);
                writer.Write(SALTEncoder.EncodeCompleteLength(completeLength), 6);
                return writer.ToArray();
            }
        }
    }
}
