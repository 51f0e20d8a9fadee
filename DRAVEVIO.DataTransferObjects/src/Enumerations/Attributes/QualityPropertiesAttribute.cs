/*
 * Attaches a quality index, a reason and a computed flag to an enum field as one tuple.
 * GetQualityFlagProperties returns that tuple, or null for unmarked members.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class QualityPropertiesAttribute : System.Attribute
    {
        /// <summary>
        /// Returns QualityIndex, QualityReason and isComputed for string Quality attribute
        /// </summary>
        public (QualityIndex qualityIndex, QualityReason qualityReason, bool isComputed) Value
        {
            get;
            set;
        }

        public QualityPropertiesAttribute(QualityIndex qualityIndex, QualityReason qualityReason, bool isComputed)
        {
            this.Value = (qualityIndex, qualityReason, isComputed);
        }
    }
}
