using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Command
{
    /// <summary>
    /// Base of the command sets of the sensor families.
    /// </summary>
    public abstract class CommandsBase
    {
        protected CommandMetadata New(Type processorType) => New(processorType, IsConnectionRequired());

        protected CommandMetadata New(Type processorType, bool isConnectionRequired) => new CommandMetadata(processorType, isConnectionRequired);

        protected virtual bool IsConnectionRequired() => true;
    }
}
