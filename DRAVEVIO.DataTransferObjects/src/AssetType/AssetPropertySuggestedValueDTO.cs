/*
 * A suggested property value, typed as object, together with property values that go with it.
 */
using DRAVEVIO.DataTransferObjects.Asset;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class AssetPropertySuggestedValueDTO : BaseDTO
    {
        public object value { get; set; }
        public IList<AssetPropertyValueRequestDTO> relatedProperties { get; set; }
    }
}
