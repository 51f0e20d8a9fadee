/*
 * Holds the four characteristic GUIDs of the SALT service: data transmit and receive, plus credit
 * transmit and receive. All four share every group except the first, which runs from 1 to 4.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants
{
    internal static class Characteristics
    {
        public static readonly Guid DataTXCharacteristic = Guid.Parse("00000001-0000-1000-8000-008025000000");

        public static readonly Guid DataRXCharacteristic = Guid.Parse("00000002-0000-1000-8000-008025000000");

        public static readonly Guid CreditsTXCharacteristic = Guid.Parse("00000003-0000-1000-8000-008025000000");

        public static readonly Guid CreditsRXCharacteristic = Guid.Parse("00000004-0000-1000-8000-008025000000");
    }
}
