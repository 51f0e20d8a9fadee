/*
 * Pairs an asset property type and value with a list of shaft height strings.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
	public class ShaftHeight
	{
		public string AssetPropertyType { get; set; }
		public object AssetPropertyValue { get; set; }
		public IList<string> ShaftHeightValues { get; set; }
	}
}
