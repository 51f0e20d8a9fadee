/*
 * Fixed values for the SALT wire format: header prefixes with their sizes, field offsets and sizes
 * within a payload, value lengths, credit limits and lookup keys.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants
{
    internal static class SensorConstants
    {
		public const string DefaultPin = "1234";

		/// <summary>
		/// Its 10 characters match PrefixSize, as ConfigHeaderPrefix's 11 characters match
		/// ConfigPrefixSize, so changing a prefix means changing its size too.
		/// </summary>
		public const string HeaderPrefix = "Helloperma";
        public const string ConfigHeaderPrefix = "HelloConfig";
        /// <summary>
        /// Formatted output is always ten characters, which matches DateLength.
        /// </summary>
        public const string DateTimeFormat = "dd.MM.yyyy";
		public const string AreaConstant = "Area";
		public const string PlantConstant = "Plant";
		public const string PointConstant = "Point";

		public const int PrefixSize = 10;
        public const int ConfigPrefixSize = 11;
		public const int CommandSize = 2;
		public const int CompleteLengthSize =  6;
		public const int LengthSize =  2;
		public const int VariableTypeSize =  2;
		public const int PinStatusSize =  2;
		public const int PinSize = 8;
		public const int PinBlockTimeSize =  4;

		public const int LengthIndex = 0;
		public const int VariableTypeIndex =  2;
		/// <summary>
		/// Offsets chain from the sizes: the length sits at 0 for 2 bytes, then the type at 2 for 2
		/// bytes, so the value starts at 4.
		/// </summary>
		public const int VariableIndex = 4;
		public const int PinStatusIndex = 0;
		public const int PinIndex = 2;
		public const int PinBlockTimeIndex = 2;

		public const int ByteLength = 1;
		public const int ShortLength = 2;
		public const int IntLength = 4;
        public const int DateLength = 10;
        public const int MacLength = 6;
		public const int PinLength = 4;

		/// <summary>
		/// 255 is the largest value a byte holds.
		/// </summary>
		public const byte MaxAllowedCredit = 255;
		public const byte MinRequiredCredit = 100;

        public const string SensorCreditKey = "SALTProcessor.SensorCredit";
		public const string AppCreditKey    = "SALTProcessor.AppCredit";
	}
}
