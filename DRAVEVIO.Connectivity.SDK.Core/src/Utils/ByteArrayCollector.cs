using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    /// <summary>
    /// Gathers the parts of a transfer whose total size is known in advance.
    /// </summary>
    public class ByteArrayCollector
    {
        private readonly int _size;
        private readonly List<byte> _data = new List<byte>();

        public ByteArrayCollector(int size)
        {
            _size = size;
        }

        public void Collect(byte[] data)
        {
            if (data != null)
                _data.AddRange(data);
        }

        public bool IsComplete() => _data.Count >= _size;

        public byte[] GetData() => _data.ToArray();

        public int GetRxCount() => _data.Count;
    }
}
