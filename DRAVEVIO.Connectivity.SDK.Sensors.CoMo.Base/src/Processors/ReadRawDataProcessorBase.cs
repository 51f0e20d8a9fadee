/*
 * Reads raw sensor data in two optional phases, a narrowband accelerometer read and a
 * simultaneous-channel read, and joins their bytes into one CoMoRawData result. ExecuteAsync
 * resolves the request, computes each phase's byte size, and hands both phases to a ProcessorFlow.
 * Each phase runs only when its size is positive. The class registers itself as the listener on
 * both sub-processors and turns their callbacks into one start event and one progress count over
 * the combined size. Sizes, partial results and the output object live in fields reused on every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal abstract class ReadRawDataProcessorBase :
        CoMoProcessor<CoMoRawDataRequest, CoMoRawData, IReadRawDataListener>,
        IReadNBAccelerometerDataListener,
        IReadSimultaneousDataListener
    {
        /// <summary>
        /// A single instance is reused, so each call overwrites RequestParameters and Bytes and
        /// returns the same object.
        /// </summary>
        private readonly CoMoRawData _rawData;

        private byte[] _accelerometer2Data;
        private byte[] _simultaneousData;

        private int _accelerometer2DataSize;
        private int _simultaneousDataSize;
        private int _totalDataSize;

        /// <summary>
        /// Subclasses supply the request used when the caller passes null. It is chosen by the
        /// connected device's hardware type.
        /// </summary>
        protected abstract CoMoRawDataRequest GetDefaultRequest(string hardwareType);

        public ReadRawDataProcessorBase(BluetoothTransporter transporter) : base(transporter)
        {
            _rawData = new CoMoRawData();
        }

        protected override async Task<CoMoRawData> ExecuteAsync(CoMoRawDataRequest request)
        {
            //Set request and size of output raw data
            _rawData.RequestParameters = request == null ? 
                GetDefaultRequest(Transporter.DeviceConnection.Device.HardwareType) : 
                GetParameterizedRequest(Transporter.DeviceConnection.Device.HardwareType, request);

            _accelerometer2DataSize = CoMoSensorUtils.GetAccelerometerRawDataSize(_rawData.RequestParameters.Accelerometer2Request);
            _simultaneousDataSize = CoMoSensorUtils.GetSimultaneousRawDataSize(_rawData.RequestParameters.SimultaneousRequest);
            // The total is the progress denominator. For example, sizes 1000 and 3000 give 4000.
            _totalDataSize = _accelerometer2DataSize + _simultaneousDataSize;

            //Reading raw data
            var flow = ProcessorFlow.Create(
                ReadNBAccelerometerData(),
                ReadSimultaneousData()
            );

            // Cleared so arrays from an earlier call are never joined. A skipped phase leaves its
            // field null.
            _accelerometer2Data = null;
            _simultaneousData = null;

            await flow.InvokeAsync();

            //Set output
            if (_simultaneousData != null && _accelerometer2Data != null)
            {
                // When both phases produced data, the accelerometer bytes come first and the
                // simultaneous bytes follow.
                _rawData.Bytes = _accelerometer2Data
                    .Concat(_simultaneousData)
                    .ToArray();
            }
            else
            {
                // When one side is null, Bytes takes the other side. If both are null, Bytes ends
                // up null.
                if (_accelerometer2Data == null) _rawData.Bytes = _simultaneousData;
                if (_simultaneousData == null) _rawData.Bytes = _accelerometer2Data;
            }

            Listeners.DispatchEvents(x => x.OnRawDataEnd(_rawData));
            return _rawData;
        }

        //Processor tasks
        private IFlowTask ReadNBAccelerometerData()
        {
            var processor = new ReadNBAccelerometerProcessor(Transporter);
            // Registering this routes the sub-processor's callbacks to the explicit interface
            // members below.
            processor.RegisterListener(this);

            // The condition and parameter are lambdas, so they read the fields when the flow
            // evaluates them rather than when the task is built.
            return ProcessorTask
                .New(processor, "ReadNBAccelerometerData")
                .ExecuteIf(() => _accelerometer2DataSize > 0)
                .SetParameter(() => _rawData.RequestParameters.Accelerometer2Request)
                .OnSuccess<byte[]>(result => _accelerometer2Data = result);
        }
        private IFlowTask ReadSimultaneousData()
        {
            var processor = new ReadSimultaneousDataProcessor(Transporter);
            processor.RegisterListener(this);

            return ProcessorTask
                .New(processor, "ReadSimultaneousData")
                .ExecuteIf(() => _simultaneousDataSize > 0)
                .SetParameter(() => _rawData.RequestParameters.SimultaneousRequest)
                .OnSuccess<byte[]>(result => _simultaneousData = result);
        }

        //Check the request before finalize
        private CoMoRawDataRequest GetParameterizedRequest(string hardwareType, CoMoRawDataRequest parameters)
        {
            //Validate parameters
            if (!CoMoSensorUtils.TryParseParameterizedRequest(parameters, out var request))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidRequest));
            }

            // For this hardware type, any ADC sample count, even zero, makes the request invalid.
            if (hardwareType == "StandardPerformance")
            {
                if (request.SimultaneousRequest.ADCRequest.SampleCount != null)
                {
                    /*
                     * StandardPerformance does not support ADC. I.e. checks if ADC samples count set, then should throw exception.
                       By default, for this HW Type, ADC should be 0.
                    */
                    ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidRequest));
                }
            }

            //Microphone and accelerometer cannot be used
            if (request.Accelerometer2Request.SampleCount.GetValueOrDefault() > 0 && 
                request.SimultaneousRequest?.MicrophoneRequest?.SampleCount != null)
            {
                // Rejects an accelerometer sample count above zero combined with any microphone
                // sample count, including zero.
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidRequest));
            }

            return request;
        }

        void IReadNBAccelerometerDataListener.OnReadNBAccelerometerDataStart()
        {
            Listeners.DispatchEvents(x => x.OnRawDataStart());
        }
        void IReadNBAccelerometerDataListener.OnReadNBAccelerometerDataProgress(int current, int total)
        {
            // The sub-processor's own total is ignored, and progress is reported against the
            // combined size.
            Listeners.DispatchEvents(x => x.OnRawDataProgress(current, _totalDataSize));
        }
        /// <summary>
        /// The result is taken through the task's OnSuccess handler instead of here.
        /// </summary>
        void IReadNBAccelerometerDataListener.OnReadNBAccelerometerDataEnd(byte[] result)
        {

        }

        void IReadSimultaneousDataListener.OnReadSimultaneousDataStart()
        {
            // Announces the start only when the accelerometer phase has size zero. Otherwise the
            // start was already raised by the accelerometer callback.
            if (_accelerometer2DataSize == 0) 
            {
                Listeners.DispatchEvents(x => x.OnRawDataStart());
            }
        }
        void IReadSimultaneousDataListener.OnReadSimultaneousDataProgress(int current, int total)
        {
            // Offsets by the accelerometer size so the count continues after the first phase. With
            // sizes 1000 and 3000, a current of 500 reports 1500 of 4000.
            Listeners.DispatchEvents(x => x.OnRawDataProgress(_accelerometer2DataSize + current, _totalDataSize));
        }
        void IReadSimultaneousDataListener.OnReadSimultaneousDataEnd(byte[] result)
        {

        }

        /// <summary>
        /// Errors and failures from the sub-processors get no handling in this class.
        /// </summary>
        public void OnError(CoMoError error)
        {

        }

        public void OnFail(Exception exception)
        {

        }


    }
}
