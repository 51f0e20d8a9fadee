using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Command
{
    /// <summary>
    /// What a command set hands out: the processor that runs the command and whether it needs a
    /// connection to the device.
    /// </summary>
    public class CommandMetadata
    {
        public CommandMetadata(Type processorType, bool isConnectionRequired)
        {
            ProcessorType = processorType;
            IsConnectionRequired = isConnectionRequired;
        }

        public Type ProcessorType { get; }

        public bool IsConnectionRequired { get; }
    }
}
