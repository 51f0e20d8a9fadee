using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IImageService
    {
        /// <summary>
        /// Asynchronously gets the size of an image that is specified as an ImageSource
        /// </summary>
        /// <param name="imageSource">An ImageSource object specifying an image.</param>
        Task<Size> GetSizeOfImageSourceAsync(ImageSource imageSource);
    }
}
