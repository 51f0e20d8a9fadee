// Android host stand-in: the phone's camera; every picture is the same small built-in image.
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class CameraService : ICameraService
    {
        /// <summary>
        /// A 1x1 grey PNG.
        /// </summary>
        private const string Picture = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNoAAAAggCBd81ytgAAAABJRU5ErkJggg==";

        public Task<byte[]> TakePictureAsync()
        {
            Console.WriteLine("(camera takes a picture)");
            return Task.FromResult(Convert.FromBase64String(Picture));
        }
    }
}
