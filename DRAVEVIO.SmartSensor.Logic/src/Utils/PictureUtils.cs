/*
 * Picks one of an asset's pictures, either by unique id or as the newest of a type by Timestamp,
 * and turns its stored path into an image source. FromPicture prefers the path of the requested
 * size, falls back to the first path, and returns null when there is no path. An absolute non-file
 * URI is loaded from the network; anything else is loaded as a local file. The returned tasks are
 * already completed, so nothing runs asynchronously.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    /// <summary>
    /// Image sources of the asset's pictures from their stored paths; null when there is none.
    /// </summary>
    public static class PictureUtils
    {
        public static Task<ImageSource> GetImageByIdAsync(AssetExtendedResponse asset, string uniqueId, PictureSize size) =>
            Task.FromResult(FromPicture(asset?.AssetPictures?.FirstOrDefault(p => p.UniqueId == uniqueId), size));

        public static Task<ImageSource> GetAssetImageAsync(AssetExtendedResponse asset) => Task.FromResult(Latest(asset, AssetPictureType.AssetImage));

        public static Task<ImageSource> GetNameplateImageAsync(AssetExtendedResponse asset) => Task.FromResult(Latest(asset, AssetPictureType.NameplateImage));

        /// <summary>
        /// Always asks for the reduced size. Among equal timestamps, the stable descending sort
        /// keeps the earliest entry in the list.
        /// </summary>
        private static ImageSource Latest(AssetExtendedResponse asset, AssetPictureType type) =>
            FromPicture(asset?.AssetPictures?.Where(p => p.PictureType == type).OrderByDescending(p => p.Timestamp).FirstOrDefault(), PictureSize.ReducedSize);

        private static ImageSource FromPicture(AssetPictureResponse picture, PictureSize size)
        {
            // When no path has the requested size, the first path is used whatever its size.
            var path = (picture?.PicturePath?.FirstOrDefault(p => p.Size == size) ?? picture?.PicturePath?.FirstOrDefault())?.Path;
            if (string.IsNullOrEmpty(path))
                return null;
            // A relative path fails the absolute parse, and a file URI is excluded; both go to
            // FromFile with the original string.
            return Uri.TryCreate(path, UriKind.Absolute, out var uri) && !uri.IsFile ? ImageSource.FromUri(uri) : ImageSource.FromFile(path);
        }
    }
}
