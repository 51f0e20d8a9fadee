using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Processor;

namespace DRAVEVIO.Connectivity.SDK.Core.Command
{
    /// <summary>
    /// A command of a device type: runs its processor on a device and reports to the listener.
    /// </summary>
    public abstract class DeviceCommandBase<TDeviceType, TListener, TInput, TOutput>
        where TDeviceType : DeviceType
        where TListener : IDeviceCommandListener
    {
        protected DeviceCommandBase(CommandMetadata commandMetadata)
        {
            Metadata = commandMetadata;
        }

        public CommandMetadata Metadata { get; }

        /// <summary>
        /// Connects when the command needs it, builds the processor over a transporter of the
        /// connection and runs it. Every outcome reaches the listener; on an error or failure the
        /// result is the default value.
        /// </summary>
        public async Task<TOutput> ExecuteAsync(Device device, TListener listener, TInput input = default, CancellationToken cancellationToken = default)
        {
            try
            {
                if (!(device?.DeviceType is TDeviceType))
                    throw new ArgumentException($"The device is not a {typeof(TDeviceType).Name}", nameof(device));

                var connection = Metadata.IsConnectionRequired
                    ? await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device)
                    : new DeviceConnection(device, 0);
                var processor = (ICommandProcessor<TInput, TOutput, TListener>)CreateProcessor(connection);
                if (listener != null)
                    processor.RegisterListener(listener);
                return await processor.ExecuteCommandAsync(input, false, cancellationToken);
            }
            catch (Exception ex)
            {
                listener?.OnFail(ex);
                return default;
            }
        }

        private object CreateProcessor(DeviceConnection connection)
        {
            var constructor = Metadata.ProcessorType.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)[0];
            var transporterType = constructor.GetParameters()[0].ParameterType;
            var transporter = transporterType == typeof(BluetoothTransporter)
                ? new BluetoothTransporter(connection)
                : Activator.CreateInstance(transporterType);
            return constructor.Invoke(constructor.GetParameters().Select((p, i) => i == 0 ? transporter : p.DefaultValue).ToArray());
        }
    }
}
