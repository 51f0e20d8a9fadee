/*
 * CreateMapExt registers maps on an AutoMapper profile and passes each one through MapSerialized.
 * MapSerialized scans both types by reflection once and adds a rule for each member. The byte
 * conversion itself runs later, each time a mapping is performed.
 */
using AutoMapper;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions
{
    public static class ProfileExtensions
    {
        /// <summary>
        /// Creates the map (and with reverse the map back), where [Serialize] byte[] columns of either
        /// side take the same-named member of the other side through the ByteArraySerializer.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> CreateMapExt<TSource, TDestination>(this Profile profile, bool reverse = true)
        {
            // The reverse map is created first, but its expression is discarded, so options
            // chained on the returned value apply only to the forward map.
            if (reverse)
                MapSerialized(profile.CreateMap<TDestination, TSource>());
            return MapSerialized(profile.CreateMap<TSource, TDestination>());
        }

        private static IMappingExpression<TSource, TDestination> MapSerialized<TSource, TDestination>(IMappingExpression<TSource, TDestination> map)
        {
            // For example, when mapping into AssetGroupDb, the tagged Organization column is
            // filled by serializing the source's Organization value. When mapping out of it, the
            // second loop deserializes the column as a UserOrganizationResponse. A tagged column
            // with no same-named member on the other side is left to AutoMapper.
            foreach (var column in typeof(TDestination).GetProperties().Where(p => p.GetCustomAttribute<SerializeAttribute>() != null))
            {
                var member = typeof(TSource).GetProperty(column.Name);
                if (member != null)
                    map.ForMember(column.Name, o => o.MapFrom((src, dst) => ByteArraySerializer.Serialize(member.GetValue(src))));
            }
            foreach (var column in typeof(TSource).GetProperties())
            {
                var type = column.GetCustomAttribute<SerializeAttribute>()?.Type;
                if (type != null && typeof(TDestination).GetProperty(column.Name) != null)
                    map.ForMember(column.Name, o => o.MapFrom((src, dst) => ByteArraySerializer.Deserialize((byte[])column.GetValue(src), type)));
            }
            return map;
        }
    }
}
