/*
 * Metadata for a device property key: whether it is editable and must be validated, the validation
 * expression and its description, a default value, and the data type's ID and name.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DevicePropertyExtendedDTO : DevicePropertyBaseDTO
    {
        public bool isValidationRequired { get; set; }
        public bool isEditable { get; set; }
        public string validationExpression { get; set; }
        public string validationDescription { get; set; }
        public string devicePropertyKeyDefaultValue { get; set; }
        public int dataTypeID { get; set; }
        public string dataTypeName { get; set; }
    }
}
