using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
    /// <summary>
    /// Recognises the devices of one device type among scanned ones and builds their model.
    /// </summary>
    public abstract class DeviceConfig
    {
        public abstract DeviceType DeviceType { get; }

        public virtual CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        public virtual bool IsPairingRequiredToCommunicate => false;

        /// <summary>
        /// The MTU to ask for on connecting; null keeps the default.
        /// </summary>
        public virtual int? RequestedMtuSize => null;

        public abstract bool IsDeviceTypeMatching(object discoveredDevice);

        public abstract Device ResolveDeviceModel(object discoveredDevice);
    }
}
