/*
 * Combines the SALT service GUID with its characteristic GUIDs into the Bluetooth addresses used
 * by the transporter helpers. The two Create overloads differ only in whether a listen
 * characteristic is added. TransmitDataFullAddress writes to DataTX and listens on DataRX. The two
 * credit addresses use the two-argument form: GrantCreditsAddress on CreditsTX and
 * ReceiveCreditsAddress on CreditsRX.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants
{
    internal static class Addresses
    {
        private static BluetoothAddress Create(Guid serviceId, Guid writeCharecteristicId)
        {
            return new BluetoothAddress(serviceId, writeCharecteristicId);
        }

        private static BluetoothFullAddress Create(Guid serviceId, Guid writeCharecteristicId, Guid listenCharecteristicId)
        {
            return new BluetoothFullAddress(serviceId, writeCharecteristicId, listenCharecteristicId);
        }

        public static readonly BluetoothAddress TransmitDataAddress = Create(Services.SALTService, Characteristics.DataTXCharacteristic);

        public static readonly BluetoothFullAddress TransmitDataFullAddress = Create(Services.SALTService, Characteristics.DataTXCharacteristic, Characteristics.DataRXCharacteristic);

        public static readonly BluetoothAddress GrantCreditsAddress = Create(Services.SALTService, Characteristics.CreditsTXCharacteristic);

        public static readonly BluetoothAddress ReceiveCreditsAddress = Create(Services.SALTService, Characteristics.CreditsRXCharacteristic);
    }
}
