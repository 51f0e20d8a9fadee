/*
 * Pairs a device category's numeric ID with its name.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceCategoryDTO : BaseDTO
    {
        public int deviceCategoryID { get; set; }
        public string deviceCategoryName { get; set; }
    }
}
