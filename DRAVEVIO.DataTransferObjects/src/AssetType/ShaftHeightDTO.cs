/*
 * Holds a property type, a value of any type, and a list of shaft height value strings.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class ShaftHeightDTO : BaseDTO
    {
        public string assetPropertyType { get; set; }
        public object assetPropertyValue { get; set; }
        public IList<string> shaftHeightValues { get; set; }
    }
}
