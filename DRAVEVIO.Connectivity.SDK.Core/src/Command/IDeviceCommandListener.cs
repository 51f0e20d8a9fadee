using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Command
{
    public interface IDeviceCommandListener
    {
        /// <summary>
        /// Is invoked when a command ends with an exception other than a device error.
        /// </summary>
        void OnFail(Exception exception);
    }

    public interface IDeviceCommandListener<TError> : IDeviceCommandListener
    {
        /// <summary>
        /// Is invoked when a command ends with an error reported by the device or the protocol.
        /// </summary>
        void OnError(TError error);
    }
}
