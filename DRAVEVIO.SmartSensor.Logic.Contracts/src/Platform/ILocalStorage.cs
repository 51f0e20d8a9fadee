/*
 * Stores and reads values of any type under string keys through generic methods.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface ILocalStorage
    {
        T GetData<T>(string key);

        void PutData<T>(string key, T data);
    }
}
