/*
 * Converts raw data collection requests in both directions between the CoMo SDK's request object
 * and a shared, sensor-neutral model. In that model, each requested sensor is a RawDataRequestType
 * key that points at a dictionary of RawDataParameterType to nullable float values. The first Map
 * reads the CoMo request's top-level second accelerometer and the sensor requests grouped under
 * SimultaneousRequest. It widens each typed field to float? and adds one entry per sensor that is
 * present. The second Map looks up each sensor key in the shared model and hands that sensor's
 * parameter dictionary to a private helper, which narrows the floats back to the CoMo field types.
 * No state is kept between calls, so the two directions can be used in any order.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData
{
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
    using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
    using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData.Base;
    using DRAVEVIO.SmartSensor.Common.Utils.Basic;

    /// <summary>
    /// Provides mappers to map shared RawDataRequestModels to CoMo sensor RawDataRequests.
    /// </summary>
    /// <seealso cref="IRawDataRequestMapper{CoMoRawDataRequest}" />
    public class RawDataRequestMapperCoMo : IRawDataRequestMapper<CoMoRawDataRequest>
    {
        /// <summary>
        /// Maps a CoMo sensor RawDataRequest to shared RawDataRequestModel.
        /// </summary>
        /// <param name="sensorRawDataRequest">A CoMo sensor raw data request.</param>
        /// <returns>A RawDataRequestModel instance.</returns>
        public RawDataCollectionRequestsModel Map(CoMoRawDataRequest sensorRawDataRequest)
        {
            // A null CoMo request maps to null, not to an empty model, so callers can tell a
            // missing request apart from a request with no sensors.
            if (sensorRawDataRequest == null)
            {
                return null;
            }

            // Each requested sensor gets one entry, and a sensor whose sub-request is null gets no
            // key at all. An all-null request therefore yields a model whose Requests is an empty
            // dictionary, not null. Each key is added at most once below, so Add never meets a
            // duplicate.
            var requestParameters =
                new System.Collections.Generic
                    .Dictionary<RawDataRequestType, RawDataCollectionParametersModel>();

            // The second accelerometer sits on the request itself, not under SimultaneousRequest,
            // yet it is stored beside the others under its own Accelerometer2 key.
            if (sensorRawDataRequest.Accelerometer2Request != null)
            {
                // Every parameter key is written even when its value is null, so this entry always
                // holds exactly three keys, and a null value means the parameter is not set.
                // SampleCount comes back as uint? in MapAccelerometerRequest. Whole numbers up to
                // 16,777,216 pass through float exactly, while larger ones can round: 16,777,217
                // becomes 16,777,216.
                requestParameters.Add(
                    RawDataRequestType.Accelerometer2,
                    new RawDataCollectionParametersModel()
                    {
                        Parameters = new System.Collections.Generic.Dictionary
                        <RawDataParameterType, float?>()
                        {
                            {
                                RawDataParameterType.SamplingRate,
                                sensorRawDataRequest.Accelerometer2Request.SamplingRate
                            },
                            {
                                RawDataParameterType.SampleCount,
                                sensorRawDataRequest.Accelerometer2Request.SampleCount == null ?
                                    null :
                                    (float?)sensorRawDataRequest.Accelerometer2Request.SampleCount
                            },
                            {
                                RawDataParameterType.Range,
                                sensorRawDataRequest.Accelerometer2Request.Range
                            }
                        }
                    });
            }

            // This check and the sensor checks after it read through SimultaneousRequest without
            // testing it for null. The CoMo request passed in must therefore carry a
            // SimultaneousRequest object.
            if (sensorRawDataRequest.SimultaneousRequest.AccelerometerRequest != null)
            {
                // This entry has the same three-key shape as the Accelerometer2 entry, so the
                // reverse direction can rebuild both accelerometers with one helper.
                requestParameters.Add(
                   RawDataRequestType.Accelerometer,
                   new RawDataCollectionParametersModel()
                   {
                       Parameters = new System.Collections.Generic.Dictionary
                       <RawDataParameterType, float?>()
                       {
                            {
                                RawDataParameterType.SamplingRate,
                                sensorRawDataRequest.SimultaneousRequest.AccelerometerRequest.SamplingRate
                            },
                            {
                                RawDataParameterType.SampleCount,
                                sensorRawDataRequest.SimultaneousRequest.AccelerometerRequest.SampleCount == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.AccelerometerRequest.SampleCount
                            },
                            {
                                RawDataParameterType.Range,
                                sensorRawDataRequest.SimultaneousRequest.AccelerometerRequest.Range
                            }
                       }
                   });
            }

            // Magnetometer requests carry the same three parameters as the accelerometers, but
            // they map back through their own helper to a CoMoRawDataMagRequest.
            if (sensorRawDataRequest.SimultaneousRequest.MagnetometerRequest != null)
            {
                // SamplingRate and Range are copied as they are. SampleCount goes through the null
                // test, so a missing count stays null and a present one is widened to float.
                requestParameters.Add(
                   RawDataRequestType.Magnetometer,
                   new RawDataCollectionParametersModel()
                   {
                       Parameters = new System.Collections.Generic.Dictionary
                       <RawDataParameterType, float?>()
                       {
                            {
                                RawDataParameterType.SamplingRate,
                                sensorRawDataRequest.SimultaneousRequest.MagnetometerRequest.SamplingRate
                            },
                            {
                                RawDataParameterType.SampleCount,
                                sensorRawDataRequest.SimultaneousRequest.MagnetometerRequest.SampleCount == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.MagnetometerRequest.SampleCount
                            },
                            {
                                RawDataParameterType.Range,
                                sensorRawDataRequest.SimultaneousRequest.MagnetometerRequest.Range
                            }
                       }
                   });
            }

            // The ADC entry is the widest, with eight keys. Six of them come from integer fields
            // that are widened to float here and narrowed back to byte by MapADCRequest.
            if (sensorRawDataRequest.SimultaneousRequest.ADCRequest != null)
            {
                // Each ternary keeps null as null and otherwise converts the integer value; for
                // example, a Gain of 3 is stored as 3.0f. Byte values fit exactly in a float, so
                // they come back unchanged on the reverse trip.
                requestParameters.Add(
                   RawDataRequestType.ADC,
                   new RawDataCollectionParametersModel()
                   {
                       Parameters = new System.Collections.Generic.Dictionary
                       <RawDataParameterType, float?>()
                       {
                            {
                                RawDataParameterType.SamplingRate,
                                sensorRawDataRequest.SimultaneousRequest.ADCRequest.SamplingRate
                            },
                            {
                                RawDataParameterType.SampleCount,
                                sensorRawDataRequest.SimultaneousRequest.ADCRequest.SampleCount == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.ADCRequest.SampleCount
                            },
                            {
                                RawDataParameterType.Boost,
                                sensorRawDataRequest.SimultaneousRequest.ADCRequest.Boost == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.ADCRequest.Boost
                            },
                            {
                                RawDataParameterType.Channels,
                                sensorRawDataRequest.SimultaneousRequest.ADCRequest.Channels == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.ADCRequest.Channels
                            },
                            {
                                RawDataParameterType.Dither,
                                sensorRawDataRequest.SimultaneousRequest.ADCRequest.Dither == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.ADCRequest.Dither
                            },
                            {
                                RawDataParameterType.Gain,
                                sensorRawDataRequest.SimultaneousRequest.ADCRequest.Gain == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.ADCRequest.Gain
                            },
                            {
                                RawDataParameterType.PreDiv,
                                sensorRawDataRequest.SimultaneousRequest.ADCRequest.PreDiv == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.ADCRequest.PreDiv
                            },
                            {
                                RawDataParameterType.SNR,
                                sensorRawDataRequest.SimultaneousRequest.ADCRequest.SNR == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.ADCRequest.SNR
                            },
                       }
                   });
            }

            // The microphone entry always holds eight keys. PdmClk is stored as a float through an
            // explicit conversion and is read back through byte in MapMicrophoneRequest.
            if (sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest != null)
            {
                // CutoffFrequency is the only microphone value besides SamplingRate that is copied
                // without a ternary, so it is stored as it is. The other integer fields are
                // widened to float and come back as uint? or byte? in MapMicrophoneRequest.
                requestParameters.Add(
                   RawDataRequestType.Microphone,
                   new RawDataCollectionParametersModel()
                   {
                       Parameters = new System.Collections.Generic.Dictionary
                       <RawDataParameterType, float?>()
                       {
                            {
                                RawDataParameterType.SamplingRate,
                                sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.SamplingRate
                            },
                            {
                                RawDataParameterType.SampleCount,
                                sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.SampleCount == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.SampleCount
                            },
                            {
                                RawDataParameterType.CicStages,  // Edwin, CoMo
                                sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.CicStages == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.CicStages
                            },
                            {
                                RawDataParameterType.CutoffFrequency,  // Edwin, CoMo
                                sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.CutoffFrequency
                            },
                            {
                                RawDataParameterType.DecimationRate, // Edwin, CoMo
                                sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.DecimationRate == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.DecimationRate
                            },
                            {
                                RawDataParameterType.FilterOrder,     // Edwin
                                sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.FilterOrder == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.FilterOrder
                            },
                            {
                                RawDataParameterType.OverSamplingInterval, // Edwin, CoMo
                                sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.OverSamplingInterval == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.OverSamplingInterval
                            },
                            {
                                RawDataParameterType.PdmClk, //  CoMo
                                sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.PdmClk == null ?
                                    null :
                                    (float?)sensorRawDataRequest.SimultaneousRequest.MicrophoneRequest.PdmClk
                            }
                       }
                   });
            }

            // The battery-read entry has no SamplingRate or SampleCount. It carries only
            // StartTime, HwSync and BatteryRead.
            if (sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest != null)
            {
                // StartTime comes back as ushort, so only values from 0 to 65,535 survive the
                // round trip. HwSync and BatteryRead come back as byte, so only values from 0 to
                // 255 survive.
                requestParameters.Add(
                   RawDataRequestType.HwSyncBatteryRead,
                   new RawDataCollectionParametersModel()
                   {
                       Parameters = new System.Collections.Generic.Dictionary
                            <RawDataParameterType, float?>()
                            {
                                {
                                    RawDataParameterType.StartTime,
                                    sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest.StartTime == null ?
                                        null :
                                        (float?)sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest.StartTime
                                },
                                {
                                    RawDataParameterType.HwSync,
                                    sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest.HwSync == null ?
                                        null :
                                        (float?)sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest.HwSync
                                },
                                {
                                    RawDataParameterType.BatteryRead,
                                    sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest.BatteryRead == null ?
                                        null :
                                        (float?)sensorRawDataRequest.SimultaneousRequest.HwSyncBatteryReadRequest.BatteryRead
                                }
                            }
                   });
            }

            // Requests is never null here; when no sensor is set, it is an empty dictionary.
            return new RawDataCollectionRequestsModel { Requests = requestParameters };
        }

        /// <summary>
        /// Maps shared RawDataRequestModel to CoMo sensor RawDataRequest instance.
        /// </summary>
        /// <param name="rawDataRequest">A RawDataRequestModel instance.</param>
        /// <returns>A CoMo sensor raw data request.</returns>
        public CoMoRawDataRequest Map(RawDataCollectionRequestsModel rawDataRequest)
        {
            // A null model maps to null, mirroring the other Map.
            if (rawDataRequest == null) return null;

            // The null-conditional operator lets a model whose Requests is null pass through;
            // every lookup then yields null, and every sensor sub-request below ends up null.
            // Otherwise each sensor's parameter model is fetched by its key, and null stands for a
            // sensor that was not requested.
            var accelerometerRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.Accelerometer);
            var accelerometer2Request = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.Accelerometer2);
            var magnetometerRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.Magnetometer);
            var adcRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.ADC);
            var microphoneRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.Microphone);
            var batteryReadRequest = rawDataRequest.Requests?.ValueOrDefault(RawDataRequestType.HwSyncBatteryRead);

            // SimultaneousRequest is always created, even when all five sensor requests inside it
            // are null. The result can therefore be handed back to the first Map, which reads
            // through SimultaneousRequest directly. Only the six sensor keys looked up above are
            // read, and any other key in Requests is ignored.
            return new CoMoRawDataRequest
            {
                Accelerometer2Request = accelerometer2Request != null ? this.MapAccelerometerRequest(accelerometer2Request) : null,
                SimultaneousRequest = new CoMoRawDataSimultaneousRequest
                {
                    AccelerometerRequest = accelerometerRequest != null ? this.MapAccelerometerRequest(accelerometerRequest) : null,
                    MagnetometerRequest = magnetometerRequest != null ? this.MapMagnetometerRequest(magnetometerRequest) : null,
                    ADCRequest = adcRequest != null ? this.MapADCRequest(adcRequest) : null,
                    MicrophoneRequest = microphoneRequest != null ? this.MapMicrophoneRequest(microphoneRequest) : null,
                    HwSyncBatteryReadRequest = batteryReadRequest != null ? this.MapHWSyncRequest(batteryReadRequest) : null
                }
            };
        }

        #region private_methods

        /// <summary>
        /// Both accelerometers use this helper, so Accelerometer and Accelerometer2 must store the
        /// same parameter keys.
        /// </summary>
        private CoMoRawDataAccRequest MapAccelerometerRequest(RawDataCollectionParametersModel source)
        {
            // Each integer field is looked up twice, once for the null test and once for the cast.
            // The explicit float-to-uint conversion truncates toward zero, so 512.9f becomes 512.
            // A missing key or a null value yields null. The cast does not check range, so a
            // stored count must fit in a uint. SamplingRate and Range need no conversion.
            return new CoMoRawDataAccRequest
            {
                SamplingRate = source?.Parameters?.ValueOrDefault(RawDataParameterType.SamplingRate),
                SampleCount = source?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount) == null ?
                    null :
                    (uint?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount)),
                Range = source?.Parameters?.ValueOrDefault(RawDataParameterType.Range)
            };
        }

        /// <summary>
        /// This helper does the same lookups as MapAccelerometerRequest but produces the
        /// magnetometer request type.
        /// </summary>
        private CoMoRawDataMagRequest MapMagnetometerRequest(RawDataCollectionParametersModel source)
        {
            // A null source, or one whose Parameters is null, yields a request object whose fields
            // are all null, not null itself.
            return new CoMoRawDataMagRequest
            {
                SamplingRate = source?.Parameters?.ValueOrDefault(RawDataParameterType.SamplingRate),
                SampleCount = source?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount) == null ?
                    null :
                    (uint?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount)),
                Range = source?.Parameters?.ValueOrDefault(RawDataParameterType.Range)
            };
        }

        /// <summary>
        /// Rebuilds the ADC request from up to eight keys. A key absent from the dictionary leaves
        /// its field null, and keys other than these eight are ignored.
        /// </summary>
        private CoMoRawDataADCRequest MapADCRequest(RawDataCollectionParametersModel source)
        {
            // Each of the six byte fields goes through a float-to-byte cast, so stored values must
            // lie between 0 and 255. Fractional values are cut toward zero: a Dither of 1.0f gives
            // 1, and 2.6f gives 2.
            return new CoMoRawDataADCRequest
            {
                SamplingRate = source?.Parameters?.ValueOrDefault(RawDataParameterType.SamplingRate),
                SampleCount = source?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount) == null ?
                    null :
                    (uint?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount)),
                Boost = source?.Parameters?.ValueOrDefault(RawDataParameterType.Boost) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.Boost)),
                Channels = source?.Parameters?.ValueOrDefault(RawDataParameterType.Channels) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.Channels)),
                Dither = source?.Parameters?.ValueOrDefault(RawDataParameterType.Dither) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.Dither)),
                Gain = source?.Parameters?.ValueOrDefault(RawDataParameterType.Gain) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.Gain)),
                PreDiv = source?.Parameters?.ValueOrDefault(RawDataParameterType.PreDiv) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.PreDiv)),
                SNR = source?.Parameters?.ValueOrDefault(RawDataParameterType.SNR) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.SNR))
            };
        }

        /// <summary>
        /// Rebuilds the microphone request. SampleCount comes back as uint?, CutoffFrequency and
        /// SamplingRate come back as they were stored, and the other four integer fields come back
        /// as byte?.
        /// </summary>
        private CoMoRawDataMicRequest MapMicrophoneRequest(RawDataCollectionParametersModel source)
        {
            // PdmClk is converted in two steps. First the float? is explicitly cast to byte, which
            // unwraps the nullable and is reached only after the null test. That byte is then cast
            // to CoMoPdmClk?. For example, 2.0f becomes the byte 2 before the final cast.
            return new CoMoRawDataMicRequest
            {
                SamplingRate = source?.Parameters?.ValueOrDefault(RawDataParameterType.SamplingRate),
                SampleCount = source?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount) == null ?
                    null :
                    (uint?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.SampleCount)),  // Edwin, CoMo
                CicStages = source?.Parameters?.ValueOrDefault(RawDataParameterType.CicStages) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.CicStages)), // Edwin
                CutoffFrequency = source?.Parameters?.ValueOrDefault(RawDataParameterType.CutoffFrequency), // Edwin, CoMo
                DecimationRate = source?.Parameters?.ValueOrDefault(RawDataParameterType.DecimationRate) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.DecimationRate)),  // Edwin, CoMo
                FilterOrder = source?.Parameters?.ValueOrDefault(RawDataParameterType.FilterOrder) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.FilterOrder)),  // Edwin
                OverSamplingInterval = source?.Parameters?.ValueOrDefault(RawDataParameterType.OverSamplingInterval) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.OverSamplingInterval)),  // Edwin, CoMo
                PdmClk = source?.Parameters?.ValueOrDefault(RawDataParameterType.PdmClk) == null ?
                    null :
                    (CoMoPdmClk?)(byte)(source?.Parameters?.ValueOrDefault(RawDataParameterType.PdmClk))  // CoMo
            };
        }

        /// <summary>
        /// Rebuilds the hardware sync and battery read request from its three keys and ignores any
        /// sampling keys that the same dictionary might also hold.
        /// </summary>
        private CoMoHwSyncBatteryReadRequest MapHWSyncRequest(RawDataCollectionParametersModel source)
        {
            // StartTime narrows to ushort?, and HwSync and BatteryRead narrow to byte?. All three
            // use the same truncation toward zero with no range check, so a value like 300.0f fits
            // in StartTime but not in HwSync.
            return new CoMoHwSyncBatteryReadRequest
            {
                StartTime = source?.Parameters?.ValueOrDefault(RawDataParameterType.StartTime) == null ?
                    null :
                    (ushort?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.StartTime)),
                HwSync = source?.Parameters?.ValueOrDefault(RawDataParameterType.HwSync) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.HwSync)),
                BatteryRead = source?.Parameters?.ValueOrDefault(RawDataParameterType.BatteryRead) == null ?
                    null :
                    (byte?)(source?.Parameters?.ValueOrDefault(RawDataParameterType.BatteryRead)),
            };
        }

        #endregion
    }
}
