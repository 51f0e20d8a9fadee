using System;

namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    /// <summary>
    /// Opens the barcode scan page; ScanEndAction gets the code read, which is also kept in QRCode.
    /// </summary>
    public class BarcodeScanParameters
    {
        public string Title { get; set; }

        public string HintText { get; set; }

        public Action<string> ScanEndAction { get; set; }

        public ManualInputSettings ManualInputSettings { get; set; }

        public string QRCode { get; set; }
    }

    public class ManualInputSettings
    {
        public int MaxLength { get; set; }

        public string Placeholder { get; set; }
    }
}
