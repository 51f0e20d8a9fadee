/*
 * Streams a firmware image to a SALT device over Bluetooth in three phases. It first sets up
 * credit handling, then sends an UpdateStart request and waits for the device's Ack and
 * UpdateReady replies, and finally pushes the image in chunks from a FirmwareWriter while a
 * notification callback watches for an end or abort signal. The boolean flags are shared between
 * the two callbacks and the write loop. The progress callback sets _updateFinished or
 * _updateInterrupted, which stops the loop and decides whether listeners get a completion event or
 * an OTA error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class WriteFirmwareProcessor: SALTProcessor<SALTFirmware, bool, IWriteFirmwareListener>
    {
        
        private FirmwareWriter _firmwareWriter;
        private bool _ackReceived;
        private bool _updateReady;
        private bool _updateFinished;
        private bool _updateInterrupted;
        /// <summary>
        /// Counts UpdateReady replies during init; only the second one marks the device as ready.
        /// </summary>
        private int _readyCounter;
        
        public WriteFirmwareProcessor(BluetoothTransporter transporter) :base(transporter) {}
        
        protected override async Task<bool> ExecuteAsync(SALTFirmware saltFirmwareDetails)
        {
            // A new writer is made for each run, so the stream position starts at zero for each
            // image.
            _firmwareWriter = new FirmwareWriter(saltFirmwareDetails.FileContent);
            
            // Credit handling is started before any data goes out because the write loop only
            // sends while AppCredits is positive.
            await InitializeCreditHandlingAsync();
            await InitFirmwareUpdateAsync();
            await WriteFirmwareDataAsync();
            
            // Credit notifications are only needed while streaming, so listening on them stops
            // once the write phase has returned.
            await Transporter.StopListenCharacteristicAsync(Addresses.ReceiveCreditsAddress,true);
            return true;
        }
        
        private async Task InitFirmwareUpdateAsync()
        {
            LogUtils.Log("Start init");
            var dataToWrite = SALTRequestFactory.BuildEmptyRequest(SALTHeaderCommand.UpdateStart);
            // OnInitResponseReceivedAsync judges each notification: returning true keeps
            // listening, and false ends the wait.
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, dataToWrite, OnInitResponseReceivedAsync, this);
        }
        
        private async Task WriteFirmwareDataAsync()
        {
            byte[] firmwareData = null;
            
            LogUtils.Log("Start firmware data write");
            // The wait has an infinite timeout, so it depends on OnFirmwareUpdateProgressAsync
            // returning false to finish.
            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.TransmitDataFullAddress,
                async () =>
                {
                    // As a do-while, the body runs once before the end-of-file check, and it also
                    // leaves early once the progress callback flags an interruption.
                    do
                    {
                        if (_updateInterrupted) break;
                        
                        // Writes only while credits remain; otherwise it waits 100 ms and checks
                        // again.
                        if (AppCredits > 0)
                        {
                            firmwareData = _firmwareWriter.StreamNext();
                            await Transporter.WriteToCharacteristicAndConsumeCreditAsync(Addresses.TransmitDataAddress, firmwareData);
                            DispatchProgress();
                            
                            // On Android and iOS a 10 ms pause follows each chunk; other platforms
                            // send the next chunk at once.
                            if (ConnectivityCoreSdk.PlatformServices.Platform == PlatformType.Android || ConnectivityCoreSdk.PlatformServices.Platform == PlatformType.iOS)
                            {
                                await Task.Delay(10);
                            }
                        }
                        else
                        {
                            await Task.Delay(100);
                        }
                    }while(_firmwareWriter.IsEndOfFile() == false);
               
                    
                }, OnFirmwareUpdateProgressAsync, this, Timeout.InfiniteTimeSpan);
            
            // By this point _updateFinished is true only if UpdateEnd arrived after the whole
            // image had been sent.
            LogUtils.Log($"Finished firmware data write. Success: {_updateFinished}");
            if (_updateFinished)
            {
                DispatchDone();
            }
            else
            {
                ThrowErrorEvents(new SALTError(SALTErrorType.OtaUpdate, "Update failed or interrupted"));
            }
        }
        
        private Task<bool> OnInitResponseReceivedAsync(byte byteCommand, byte[] rawData)
        {
            var command = (SALTHeaderCommand)byteCommand;
            // Typical sequence: Ack sets _ackReceived and keeps listening, the first UpdateReady
            // raises the counter to 1 and keeps listening, and the second sets _updateReady and
            // falls through to return false, ending the init wait.
            if(!_ackReceived && command == SALTHeaderCommand.Ack)
            {
                _ackReceived = true;
                return Task.FromResult(true);
            }
            
            if (!_updateReady && command == SALTHeaderCommand.UpdateReady)
            {
                _readyCounter++;
                LogUtils.Log($"ReadyCounter: {_readyCounter}", LogLevel.Debug);
                if (_readyCounter == 2)
                {
                    _updateReady = true;
                }
                else
                {
                    // Ignore first UpdateReady because bluetooth adapter sometimes sends a double message.
                    return Task.FromResult(true);
                }
            }
            
            if(!_updateReady && command == SALTHeaderCommand.UpdateEnd)
            {
                //Some devices sent an UpdateEnd before sending an Ack
                //So what we should do is wait until get an UpdateReady
                //to stop receiving data
                return Task.FromResult(true);
            }
            
            // A reply that matches none of the cases above, arriving before either flag is set,
            // raises InvalidResponse; after an Ack, such a reply ends the wait without an error.
            if(!_ackReceived && !_updateReady )
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
            
            return Task.FromResult(false);
        }
        
        private Task<bool> OnFirmwareUpdateProgressAsync(byte byteCommand, byte[] rawData)
        {
            var command = (SALTHeaderCommand) byteCommand;
            switch(command)
            {
                // UpdateEnd counts as success only if every byte was already streamed; an early
                // UpdateEnd sets _updateInterrupted, which breaks the write loop, and in both
                // cases false ends the listen.
                case SALTHeaderCommand.UpdateEnd:
                {
                    if (_firmwareWriter.IsEndOfFile())
                    {
                        _updateFinished = true;
                    }
                    else
                    {
                        _updateInterrupted = true;
                    }
                    return Task.FromResult(false);
                }
                
                // An UpdateReady arriving while data is streaming is treated as an interruption,
                // not as success.
                case SALTHeaderCommand.UpdateReady:
                    _updateInterrupted = true;
                    return Task.FromResult(false);
                
                // Any other command keeps the listen running.
                default:
                    return Task.FromResult(true);
            }
        }
        
        private void DispatchProgress()
        {
            // Reports the bytes sent so far against the total image size, e.g. 40 of 45 after the
            // second chunk.
            Listeners.DispatchEvents(p => p.OnFirmwareProgress(_firmwareWriter.CurrentPosition, _firmwareWriter.FirmwareDataSize));
        }

        private void DispatchDone()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareUpdateComplete());
        }
    }
}
