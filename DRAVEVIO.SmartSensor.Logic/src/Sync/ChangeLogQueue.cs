/*
 * Holds pending change records behind one lock and maps task ids to and from the method and entity
 * pair each record stores. Create and GetTaskId are static and only read the Kinds table. Add,
 * GetAll and Remove share _items and _lastId, always under lock(_items). GetAll hands out a copy,
 * so a caller can walk it and call Remove for each record while Add keeps running on other
 * threads.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    /// <summary>
    /// The pending changes the sync engine sends to the cloud, in the order they were made. Each
    /// task id stands for one (method, entity) pair of the change log.
    /// </summary>
    public class ChangeLogQueue
    {
        /// <summary>
        /// Every pair here is distinct, which GetTaskId relies on to map a record back to a single
        /// id; a new entry must keep that.
        /// </summary>
        private static readonly Dictionary<ChangeLogTaskId, (ChangeMethod Method, EntityType Type)> Kinds = new Dictionary<ChangeLogTaskId, (ChangeMethod, EntityType)>
        {
            [ChangeLogTaskId.AddLogReport] = (ChangeMethod.Add, EntityType.LogReport),
            [ChangeLogTaskId.AddPlant] = (ChangeMethod.Add, EntityType.Plant),
            [ChangeLogTaskId.AddSensorFeature] = (ChangeMethod.Add, EntityType.SensorFeature),
            [ChangeLogTaskId.AddRawData] = (ChangeMethod.Add, EntityType.RawData),
            [ChangeLogTaskId.DecommissionAsset] = (ChangeMethod.Delete, EntityType.Sensor),
            [ChangeLogTaskId.DeleteAsset] = (ChangeMethod.Delete, EntityType.Asset),
            [ChangeLogTaskId.GetAssets] = (ChangeMethod.Get, EntityType.Asset),
            [ChangeLogTaskId.GetAssetGroups] = (ChangeMethod.Get, EntityType.AssetGroup),
            [ChangeLogTaskId.GetAssetTypes] = (ChangeMethod.Get, EntityType.AssetType),
            [ChangeLogTaskId.GetConfigData] = (ChangeMethod.Get, EntityType.ConfigData),
            [ChangeLogTaskId.GetEvents] = (ChangeMethod.Get, EntityType.Events),
            [ChangeLogTaskId.GetPlant] = (ChangeMethod.Get, EntityType.Plant),
            [ChangeLogTaskId.UpdateAID] = (ChangeMethod.Update, EntityType.AuthenticationID),
            [ChangeLogTaskId.UpdateAsset] = (ChangeMethod.Update, EntityType.Asset),
            [ChangeLogTaskId.UpdateAssetFirmware] = (ChangeMethod.Update, EntityType.Firmware),
            [ChangeLogTaskId.UpdateFavorite] = (ChangeMethod.Update, EntityType.Favorite),
            [ChangeLogTaskId.UpdatePasskey] = (ChangeMethod.Update, EntityType.Passkey),
            [ChangeLogTaskId.UpdateProfile] = (ChangeMethod.Update, EntityType.Profile),
        };

        private readonly List<ChangeLog> _items = new List<ChangeLog>();
        /// <summary>
        /// Starts at zero and only grows, so the first record gets Id 1, and ids are never reused
        /// after Remove.
        /// </summary>
        private int _lastId;

        public static ChangeLog Create(ChangeLogTaskId taskId, string entityId = null, object parameter = null)
        {
            // An id missing from Kinds throws KeyNotFoundException here.
            var kind = Kinds[taskId];
            return new ChangeLog { Method = kind.Method, Type = kind.Type, EntityId = entityId, Parameter = parameter };
        }

        public static ChangeLogTaskId? GetTaskId(ChangeLog changeLog)
        {
            // Linear scan of the table. The cast to the nullable type makes FirstOrDefault return
            // null for an unknown pair instead of the enum's zero value. For example, Update with
            // Asset gives UpdateAsset, and Delete with Plant gives null.
            var match = Kinds.Where(k => k.Value.Method == changeLog.Method && k.Value.Type == changeLog.Type).Select(k => (ChangeLogTaskId?)k.Key);
            return match.FirstOrDefault();
        }

        /// <summary>
        /// A change already queued for the same entity is replaced, so only the latest is sent.
        /// </summary>
        public void Add(ChangeLogTaskId taskId, string entityId = null, object parameter = null)
        {
            var changeLog = Create(taskId, entityId, parameter);
            lock (_items)
            {
                // Only the same method, same type and same non-null entity id count as a
                // duplicate. Adding UpdateAsset for A1 twice leaves one record, now at the end
                // with a new Id. UpdateAsset followed by DeleteAsset for A1 keeps both, and
                // records with a null entity id are never replaced.
                _items.RemoveAll(c => c.Method == changeLog.Method && c.Type == changeLog.Type && c.EntityId == entityId && entityId != null);
                changeLog.Id = ++_lastId;
                _items.Add(changeLog);
            }
        }

        public List<ChangeLog> GetAll()
        {
            // Copied under the lock so callers can enumerate it while others add or remove.
            lock (_items)
                return _items.ToList();
        }

        public void Remove(ChangeLog changeLog)
        {
            // List.Remove drops the first matching element; a record that is no longer present is
            // ignored.
            lock (_items)
                _items.Remove(changeLog);
        }
    }
}
