/*
 * Splits a firmware image into 20-byte blocks for sending in order, and tracks how many bytes have
 * been handed out so far. It keeps its own copy of the input array, so later changes by the caller
 * do not affect what gets streamed.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Writers
{
    internal class FirmwareWriter
    {
        private const int FirmwareDataBlockSize = 20;

        private readonly byte[] _firmwareByteArray;
        
        public int CurrentPosition { get; private set; }

        public int FirmwareDataSize { get { return _firmwareByteArray != null ? _firmwareByteArray.Length : -1; } }

        public FirmwareWriter(byte[] dataToWrite)
        {
            _firmwareByteArray = dataToWrite.ToArray();
            CurrentPosition = 0;
        }

        public bool IsEndOfFile()
        {
            return CurrentPosition >= FirmwareDataSize;
        }

        /// <summary>
        /// For a 45-byte image, calls return 20, 20 and 5 bytes, moving CurrentPosition from 0 to
        /// 20 to 40 to 45; at 40, 40+20 &gt;= 45, so the block is 45-40 = 5. A call after the end
        /// returns an empty array.
        /// </summary>
        public byte[] StreamNext()
        {
            var blockLength = GetDataBlockSize();
            var firmwareChunk = new byte[blockLength];
            
            LogUtils.Log($"BlockStart:{CurrentPosition} BlockSize:{blockLength} FirmwareSize:{FirmwareDataSize}", LogLevel.Debug);
            Array.Copy(_firmwareByteArray, CurrentPosition, firmwareChunk, 0, firmwareChunk.Length);
            
            // Update firmware data pointer.
            CurrentPosition += blockLength;
            
            return firmwareChunk;
        }

        private int GetDataBlockSize()
        {
            return IsLastDataChunk() ? FirmwareDataSize - CurrentPosition : FirmwareDataBlockSize;
        }

        private  bool IsLastDataChunk()
        {
            return (CurrentPosition + FirmwareDataBlockSize) >= FirmwareDataSize;
        }
    }
}
