// Stand-in: a simulated BLE sensor read from Data/sensors.json, in place of a real device in range.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Ble
{
    /// <summary>
    /// A sensor of the data file: its advertisement, the values of its readable characteristics
    /// and, per written characteristic, the frames it notifies in answer to a request (the first
    /// answer whose request bytes start the written bytes; a "once" answer serves one request a
    /// connection; "zeros" appends that many zero bytes to each frame, e.g. raw data samples).
    /// A channel's "firmware" writes an image and boots it: each "piece" request carries a part of
    /// the image after its offset (uint32), the "boot" request runs the image, whose version is its
    /// three bytes at "versionAt", and the "read" request is answered with "answer" and the running
    /// version as text. A channel's "passkey" names its "login" and "change" requests: a login answer
    /// whose request holds a passkey after the login's bytes accepts that passkey; a change after
    /// an accepted login puts the passkey that ends the change request in place of the one logged in
    /// with, for the sensor's lifetime. Keeps what the app wrote. An "asleep" sensor does not
    /// advertise until it is woken (a CoMo in its shipping state, by the phone's NFC field).
    /// </summary>
    public class SimulatedBleDevice : IBleDevice
    {
        private readonly List<Answer> _answers;
        private readonly Dictionary<Guid, byte[]> _values;
        private readonly HashSet<Answer> _used = new HashSet<Answer>();
        private readonly List<(Guid Characteristic, byte[] Data)> _written = new List<(Guid, byte[])>();
        private readonly List<byte> _image = new List<byte>();
        private readonly (Guid Write, Guid Notify, JToken Data) _firmware;
        private readonly (Guid Write, byte[] Login, byte[] Change) _passkey;
        private Answer _loggedIn;

        internal SimulatedBleDevice(JObject data)
        {
            Id = (string)data["id"];
            Name = (string)data["name"];
            Rssi = (int)data["rssi"];
            AdvertisementRecords = data["advertisement"]
                .Select(r => new AdvertisementRecord((int)r["type"], ((string)r["data"]).HexStringToByteArray()))
                .ToList();
            _answers = data["channels"].SelectMany(c => c["answers"].Select(a => new Answer
            {
                Write = Guid.Parse((string)c["write"]),
                Notify = Guid.Parse((string)c["notify"]),
                Request = ((string)a["request"]).HexStringToByteArray(),
                Frames = a["frames"].Select(f => ((string)f).HexStringToByteArray().Concat(new byte[(int?)a["zeros"] ?? 0]).ToArray()).ToList(),
                Once = (bool?)a["once"] ?? false
            })).ToList();
            _firmware = data["channels"].Where(c => c["firmware"] != null)
                .Select(c => (Guid.Parse((string)c["write"]), Guid.Parse((string)c["notify"]), c["firmware"])).FirstOrDefault();
            _passkey = data["channels"].Where(c => c["passkey"] != null).Select(c => (Guid.Parse((string)c["write"]),
                ((string)c["passkey"]["login"]).HexStringToByteArray(), ((string)c["passkey"]["change"]).HexStringToByteArray())).FirstOrDefault();
            FirmwareVersion = (string)data["firmwareVersion"];
            Asleep = (bool?)data["asleep"] ?? false;
            _values = ((JObject)data["reads"] ?? new JObject()).Properties().ToDictionary(p => Guid.Parse(p.Name), p => ((string)p.Value).HexStringToByteArray());
        }

        public string Id { get; }

        public string Name { get; }

        public int Rssi { get; }

        public IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }

        public bool IsConnected { get; internal set; }

        public bool Asleep { get; set; }

        /// <summary>
        /// The version of the firmware it runs: the data's, then that of each image it boots.
        /// </summary>
        public string FirmwareVersion { get; set; }

        public IReadOnlyList<(Guid Characteristic, byte[] Data)> Written
        {
            get
            {
                lock (_written)
                    return _written.ToList();
            }
        }

        internal void OnConnected()
        {
            lock (_used)
            {
                _used.Clear();
                _loggedIn = null;
            }
            IsConnected = true;
        }

        /// <summary>
        /// The value of a readable characteristic; null when it is not readable.
        /// </summary>
        internal byte[] Read(Guid characteristic) => _values.TryGetValue(characteristic, out var value) ? value : null;

        /// <summary>
        /// Records the write and returns the characteristic and frames of the answer, if any.
        /// </summary>
        internal (Guid Notify, IReadOnlyList<byte[]> Frames)? OnWrite(Guid characteristic, byte[] data)
        {
            lock (_written)
                _written.Add((characteristic, data));
            lock (_used)
            {
                if (_firmware.Write == characteristic && OnFirmwareWrite(data) is { } version)
                    return (_firmware.Notify, new[] { version });
                var answer = _answers.FirstOrDefault(a => a.Write == characteristic && !_used.Contains(a)
                    && data.Length >= a.Request.Length && data.Take(a.Request.Length).SequenceEqual(a.Request));
                if (answer == null)
                    return null;
                if (_passkey.Write == characteristic && answer.Request.Length > _passkey.Login.Length && answer.Request.Take(_passkey.Login.Length).SequenceEqual(_passkey.Login))
                    _loggedIn = answer;
                else if (_passkey.Write == characteristic && _loggedIn != null && answer.Request.SequenceEqual(_passkey.Change))
                    _loggedIn.Request = _passkey.Login.Concat(data.Skip(data.Length - (_loggedIn.Request.Length - _passkey.Login.Length))).ToArray();
                if (answer.Once)
                    _used.Add(answer);
                return (answer.Notify, answer.Frames);
            }
        }

        /// <summary>
        /// Stores a piece of the image or boots it; returns the answer to the version read.
        /// </summary>
        private byte[] OnFirmwareWrite(byte[] data)
        {
            bool Is(string request) => data.Take(request.Length / 2).SequenceEqual(request.HexStringToByteArray());
            var piece = ((string)_firmware.Data["piece"]).Length / 2;
            var versionAt = (int)_firmware.Data["versionAt"];
            if (Is((string)_firmware.Data["piece"]) && data.Length >= piece + 4 && BitConverter.ToUInt32(data, piece) is var offset && offset <= _image.Count)
            {
                _image.RemoveRange((int)offset, _image.Count - (int)offset);
                _image.AddRange(data.Skip(piece + 4));
            }
            else if (Is((string)_firmware.Data["boot"]) && _image.Count >= versionAt + 3)
                FirmwareVersion = string.Join(".", _image.Skip(versionAt).Take(3));
            else if (Is((string)_firmware.Data["read"]))
                return ((string)_firmware.Data["answer"]).HexStringToByteArray().Concat(Encoding.ASCII.GetBytes(FirmwareVersion)).ToArray();
            return null;
        }

        private class Answer
        {
            public Guid Write;
            public Guid Notify;
            public byte[] Request;
            public IReadOnlyList<byte[]> Frames;
            public bool Once;
        }
    }
}
