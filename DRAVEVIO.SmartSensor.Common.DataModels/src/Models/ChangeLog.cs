/*
 * One recorded change, naming a change method, entity type, entity id and an untyped parameter,
 * with value equality over all five fields.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class ChangeLog
    {
        public int? Id { get; set; }
        public ChangeMethod Method { get; set; }
        public EntityType Type { get; set; }
        public string EntityId { get; set; }

        public object Parameter { get; set; }

        /// <summary>
        /// Parameter is compared with static object.Equals, so two nulls match and otherwise the
        /// parameter's own Equals decides.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ChangeLog other))
                return false;

            return Id == other.Id
                && Method == other.Method
                && Type == other.Type
                && EntityId == other.EntityId
                && Equals(Parameter, other.Parameter);
        }

        /// <summary>
        /// Mixes the same five fields as Equals so equal logs hash alike; a null Id or EntityId
        /// contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = -1738802917;

            hash = (hash * -1521134295) + Id.GetHashCode();
            hash = (hash * -1521134295) + Method.GetHashCode();
            hash = (hash * -1521134295) + Type.GetHashCode();
            hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(EntityId);
            hash = (hash * -1521134295) + EqualityComparer<object>.Default.GetHashCode(Parameter);

            return hash;
        }
    }
}
