/*
 * A spare part line with its item, code, name and quantity.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class SparePartResponse
    {
        public string Item { get; set; }

        public string PartCode { get; set; }

        public string ProductName { get; set; }

        public int Quantity { get; set; }

        /// <summary>
        /// Item A, name Seal, code P7 and quantity 2 give "A: Seal P7 x2".
        /// </summary>
        public override string ToString() => $"{Item}: {ProductName} {PartCode} x{Quantity}";
    }
}
