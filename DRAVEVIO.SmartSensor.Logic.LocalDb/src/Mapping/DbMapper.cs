using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping
{
    /// <summary>
    /// Maps between the app models and the Db models with the map profiles of this assembly.
    /// </summary>
    public static class DbMapper
    {
        private static IMapper _mapper;

        public static void Initialize()
        {
            _mapper = new MapperConfiguration(cfg => cfg.AddMaps(typeof(DbMapper).Assembly)).CreateMapper();
        }

        public static T Map<T>(object source)
        {
            return source == null ? default(T) : _mapper.Map<T>(source);
        }
    }
}
