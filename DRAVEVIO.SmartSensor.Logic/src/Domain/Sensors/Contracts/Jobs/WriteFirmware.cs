/*
 * Declares the firmware write contract. The parameter holds the firmware bytes and a bootloader
 * flag, and the callback reports percentage progress, state changes and the end. Support is
 * checked synchronously against a firmware file and the bootloader flag.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace WriteFirmware
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            bool IsSupported(FirmwareFileResponse fwFile, bool isBootloader);
        }

        public class Parameter : SdkJobParameterBase
        {
            public byte[] FirmwareContent { get; set; }

            public bool IsBootLoader { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobFirmwareUpdateProgress(
                int percentage);

            void OnJobFirmwareUpdateStateChanged(
                State state);

            void OnJobEnd(
                bool isSuccessful,
                string message);
        }

        /// <summary>
        /// Connecting is the first member and therefore the default State value.
        /// </summary>
        public enum State
        {
            Connecting,
            Flushing,
            Verifing,
            Updating
        }
    }
}
