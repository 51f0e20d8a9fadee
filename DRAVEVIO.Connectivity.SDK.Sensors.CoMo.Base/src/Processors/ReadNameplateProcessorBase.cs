/*
 * Turns the operational-config read into a nameplate read. The NoNameplateSet error code is
 * handled as a success: it yields a new nameplate that carries only the flag. DispatchResult then
 * sends that nameplate to OnNoNameplateSet instead of OnNameplateRead. The new() constraint is
 * what allows this empty nameplate to be built.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Reads the nameplate; a sensor without one answers NoNameplateSet, reported as an empty
    /// nameplate.
    /// </summary>
    internal abstract class ReadNameplateProcessorBase<TInput, TNameplate> : ReadOperationalConfigProcessorBase<TInput, TNameplate, IReadNameplateListener<TNameplate>>
        where TNameplate : CoMoNameplateBase, new()
    {
        protected ReadNameplateProcessorBase(BluetoothTransporter transporter, byte requestType, int nameplateSize, Func<byte[], TNameplate> decodeNameplate)
            : base(transporter, requestType, nameplateSize, decodeNameplate)
        {
        }

        protected override void DispatchResult()
        {
            // A null Result, meaning no complete record and no handled error, dispatches no event
            // at all.
            if (Result?.NoNameplateSet == true)
                Listeners.DispatchEvents(p => p.OnNoNameplateSet(Result));
            else if (Result != null)
                Listeners.DispatchEvents(p => p.OnNameplateRead(Result));
        }

        protected override bool HandleResponseError(CoMoErrorCode errorCode)
        {
            // Returning false leaves every other error code to the default handling; true marks
            // this one as handled.
            if (errorCode != CoMoErrorCode.NoNameplateSet)
                return false;
            Result = new TNameplate { NoNameplateSet = true };
            return true;
        }
    }
}
