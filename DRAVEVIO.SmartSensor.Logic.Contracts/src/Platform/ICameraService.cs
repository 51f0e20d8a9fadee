using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface ICameraService
    {
        /// <summary>
        /// The picture taken as image file content; null when none was taken.
        /// </summary>
        Task<byte[]> TakePictureAsync();
    }
}
