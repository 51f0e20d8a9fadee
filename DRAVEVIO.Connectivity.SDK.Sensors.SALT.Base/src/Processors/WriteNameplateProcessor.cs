/*
 * Writes a SALT nameplate as a fixed sequence of five variable writes run by a ProcessorFlow:
 * cartridge size, lubrication schedule, then area, plant and point. Each step is its own
 * WriteVariableProcessor on the shared transporter. Step failures are forwarded to listeners by
 * key, and the success event goes out only after the whole flow has been awaited.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class WriteNameplateProcessor: SALTProcessor<SALTNameplate, bool, IWriteNameplateListener>
    {
        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter) {}
        
        protected override async Task<bool> ExecuteAsync(SALTNameplate request)
        {
            // Area, Plant and Point are sent as the literal strings shown, and their length
            // arguments 4, 5 and 5 match those strings' character counts; cartridge size and
            // schedule take one byte each.
            var flow = ProcessorFlow.Create(
                WriteVariable(SALTVariableType.LCSize,          1, SALTEncoder.EncodeByte((byte)request.CartridgeSize)),
                WriteVariable(SALTVariableType.TimeSetting,     1, SALTEncoder.EncodeLubricationSchedule(request.LubricationSchedule)),
                WriteVariable(SALTVariableType.Area,            4, SALTEncoder.EncodeString("Area")),
                WriteVariable(SALTVariableType.Plant,           5, SALTEncoder.EncodeString("Plant")),
                WriteVariable(SALTVariableType.Point,           5, SALTEncoder.EncodeString("Point"))
            );
            
            await flow.InvokeAsync(OnStepFail);
            Listeners.DispatchEvents(p => p.OnWriteNameplateSuccess());
            return true;
        }

        /// <summary>
        /// The request is handed over as a factory lambda, so the SALTWriteVariableRequest is built
        /// from the captured arguments whenever the flow asks for it.
        /// </summary>
        private ProcessorTask WriteVariable(SALTVariableType variableType, byte variableLength,  string variableValue)
        {
            var processor = new WriteVariableProcessor(Transporter);
            return ProcessorTask.New(processor, "WriteVariable").SetParameter(() => new SALTWriteVariableRequest(variableType, variableLength, variableValue));
        }
        
        /// <summary>
        /// Passes the failing step's key and its exception to the listeners; every step here shares
        /// the key "WriteVariable".
        /// </summary>
        private void OnStepFail(string stepKey, System.Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }
    }
}
