using AutoMapper;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping
{
    /// <summary>
    /// Copies a server answer into the app's existing object, so views bound to it see the new values;
    /// the app-only images, which the answer leaves empty, stay.
    /// </summary>
    public static class DtoMapper
    {
        private static readonly IMapper Mapper = new MapperConfiguration(c => c.CreateMap<AssetExtendedResponse, AssetExtendedResponse>()
            .ForMember(a => a.AssetImageSource, o => o.Ignore())
            .ForMember(a => a.NameplateImageSource, o => o.Ignore())).CreateMapper();

        public static void Map(object source, object destination) =>
            Mapper.Map(source, destination, source.GetType(), destination.GetType());

        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination) =>
            Mapper.Map(source, destination);
    }
}
