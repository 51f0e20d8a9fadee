// Stand-in replacement of the cloud REST API: the routes of the app's Refit interfaces.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.Cloud.Stub
{
    public sealed partial class CloudStub
    {
        private const int OrganizationId = 1;

        private void AddRoutes()
        {
            AddUserRoutes();
            Route("POST", "/Auth/BearerOAuth2", SignIn);
            Route("GET", "/Auth/UTCTime", r => new JsonObject { ["utcTime"] = DateTime.UtcNow });

            Route("GET", "/Asset", r => new JsonArray(Items("asset").Select(AssetAnswer).ToArray()));
            Route("POST", "/Asset", r => AssetAnswer(AddAsset(r.Body)));
            // Ahead of /Asset/{id}, which would take their names for an id.
            Route("GET", "/Asset/SparePart", r => SpareParts(r["serialNumber"]));
            Route("GET", "/Asset/BearingData", r => Find("bearing", "bearingPartNumber", r["bearingPartNumber"]));
            Route("GET", "/Asset/{id}", r => AssetAnswer(Find("asset", "assetID", r["id"])));
            Route("PUT", "/Asset/{id}", r => AssetAnswer(EditAsset(Find("asset", "assetID", r["id"]), r.Body)));
            Route("DELETE", "/Asset/{id}", r => Remove("asset", Find("asset", "assetID", r["id"])));
            Route("PUT", "/Asset/Sensor/{id}", r => AssetAnswer(Merge(Find("asset", "assetID", r["id"]), AssetWithSensor(r.Body))));
            Route("DELETE", "/Asset/Sensor/{id}", r => Find("asset", "assetID", r["id"])["sensor"] = null);
            Route("PUT", "/Asset/Favorite/{id}", r => Find("asset", "assetID", r["id"])["isFavorite"] = true);
            Route("DELETE", "/Asset/Favorite/{id}", r => Find("asset", "assetID", r["id"])["isFavorite"] = false);
            Route("PUT", "/Asset/Group/{id}", r => Find("asset", "assetID", r["id"])["assetGroupID"] = r.Body?["assetGroupID"]?.DeepClone());
            Route("PUT", "/Asset/Responsible/{id}", r => Find("asset", "assetID", r["id"])["assetResponsibleID"] = 1);
            Route("POST", "/Asset/ReplaceSensor/{id}", r => AssetAnswer(Merge(Find("asset", "assetID", r["id"]), AssetWithSensor(r.Body))));
            Route("PUT", "/Asset/Label/{id}", r => AddLabel(Find("asset", "assetID", r["id"]), r.Body?["labelValue"]?.ToString()));
            Route("PUT", "/Asset/Picture/{id}", r => AddPicture(Find("asset", "assetID", r["id"]), r.Body));
            Route("DELETE", "/Asset/Picture/{id}", r => Remove(Find("asset", "assetID", r["id"])["assetPictures"]?.AsArray(), r["uniqueID"]));
            Route("GET", "/Asset/Picture/File/{uniqueId}", PictureFile);
            Route("PUT", "/Asset/Firmware/{id}", r => UpdateFirmware(Find("asset", "assetID", r["id"]), r["firmwareVersion"]));
            Route("GET", "/AssetGroup", r => Items("assetGroup").DeepClone());
            Route("GET", "/AssetType", r => Items("assetType").DeepClone());
            Route("GET", "/AssetType/PackageDrop", r => new JsonObject
            {
                ["assetTypes"] = Items("assetType").DeepClone(),
                ["sensorTypes"] = Items("sensorType").DeepClone()
            });

            Route("GET", "/EventLog", r => Items("event").DeepClone());
            Route("POST", "/EventLog", r => AddEvent(r.Body));
            Route("POST", "/EventLog/Comment", r => Find("event", "eventLogID", r.Body?["eventLogID"]?.ToString())["comment"] = r.Body?["comment"]?.DeepClone());
            Route("PUT", "/EventLog/Close", r => CloseEvents(r.Body));
            Route("POST", "/EventLog/SupportRequest", r => Find("event", "eventLogID", r.Body?["eventLogID"]?.ToString()).DeepClone());
            Route("GET", "/Firmware/Details", r => Items("firmware").DeepClone());
            Route("GET", "/Firmware/File/{id}", FirmwareFile);
            Route("GET", "/Measurement/Unit", r => Items("measurementUnit").DeepClone());
            Route("POST", "/Measurement", r => AddMeasurement(r.Body));
            Route("GET", "/Measurement/Value", MeasurementValues);

            Route("GET", "/Plant", r => Items("plant").DeepClone());
            Route("POST", "/Plant", AddPlant);
            Route("GET", "/Site/Nearby", r => NearbyPlants(r["latitude"], r["longitude"]));

            Route("GET", "/User/OrganizationHistory", r => new JsonArray(new JsonObject { ["organizationID"] = OrganizationId, ["organizationName"] = "Organization" }));

            Route("GET", "/Sensor", r => WithFirmwareUpdate(Sensor(r["sensorIdentifier"], null, false), r["sensorTypeId"]));
            Route("POST", "/Sensor/AID", r => SetSensorProperty(r.Body, "AuthenticationID"));
            Route("POST", "/Sensor/PassKey", r => SetSensorProperty(r.Body, "PassKey"));
            Route("PUT", "/Sensor/PassKey", r => SetSensorProperty(r.Body, "PassKey"));
            Route("PUT", "/Sensor/Firmware", r => Sensor(r.Body?["sensorIdentifier"]?.ToString(), r.Body?["sensorTypeID"], true)["firmwareVersion"] = r.Body?["value"]?.DeepClone());
            Route("POST", "/Sensor/Subscription", r => ActivateTrial(Sensor(r.Body?["sensorIdentifier"]?.ToString(), null, false)));
            Route("POST", "/Sensor/Feature", r => AddSensorFeatures(r.Body));
            Route("POST", "/TimeBasedAnalytics/RawData", r => Add("rawData", "rawDataID", r.Body));
            Route("POST", "/AppLog", r => Add("appLog", "appLogID", r.Body));

            Route("GET", "/Device/AppVersion", r => new JsonObject { ["latestVersion"] = r["currentAppVersion"] });
            Route("POST", "/Device/Register", r => Add("device", "deviceID", r.Body));
            Route("GET", "/Device/Configuration/{uid}", r => Find("deviceConfiguration", "deviceUID", r["uid"]));
            Route("PUT", "/Device/Configuration/{uid}", r => Add("deviceConfiguration", "deviceConfigurationID", new JsonObject { ["deviceUID"] = r["uid"], ["properties"] = r.Body?.DeepClone() }));
            // A commissioned gateway comes online then: its time online counts from it.
            Route("POST", "/Device/Gateway", r => Add("gateway", "deviceID", Merge(Merge(new JsonObject { ["organizationID"] = OrganizationId, ["lastDeviceStatus"] = "Online",
                ["lastOnlineStatus"] = true, ["lastOnlineTime"] = DateTime.UtcNow, ["acOnlineStatus"] = true, ["acOnlineTime"] = DateTime.UtcNow },
                RegisteredSensor(r.Body?["deviceUID"]?.ToString())?["gateway"]), r.Body)));
            Route("GET", "/Device/Gateway", r => Items("gateway").DeepClone());
            Route("GET", "/Device/Gateway/Sensor", r => new JsonArray(Items("gateway").Select(GatewayWithSensors).ToArray()));
        }

        /// <summary>
        /// Any credentials get a token; its payload carries the user's claims as the app reads them.
        /// An id token names the user by its email (it carries no name, so the app shows the email).
        /// </summary>
        private JsonNode SignIn(Request request)
        {
            var user = Claims(request.Body?["idToken"]?.ToString())?["email"]?.ToString() ?? request.Body?["clientId"]?.ToString() ?? "user";
            var organization = Organization(User(user));
            var claims = new JsonObject
            {
                ["UserID"] = "1", ["UserName"] = user, ["FirstName"] = "", ["LastName"] = "",
                ["OrganizationID"] = organization["organizationID"].ToString(), ["OrganizationName"] = organization["organizationName"].DeepClone(), ["IsOrganizationAdmin"] = "true"
            };
            string Encode(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            var token = $"{Encode("{\"alg\":\"none\"}")}.{Encode(claims.ToJsonString())}.{Guid.NewGuid():N}";
            _tokens.Add(token);
            return new JsonObject { ["accessToken"] = token, ["tokenType"] = "Bearer", ["expiresIn"] = 3600, ["refreshToken"] = Guid.NewGuid().ToString("N"), ["scope"] = request.Body?["scope"]?.DeepClone() };
        }

        private JsonNode AddAsset(JsonNode body)
        {
            var asset = Add("asset", "assetID", AssetWithSensor(body));
            asset["organizationID"] = OrganizationId;
            asset["uniqueID"] ??= Guid.NewGuid().ToString();
            asset["createdOn"] = DateTime.UtcNow;
            return asset;
        }

        /// <summary>
        /// An add request names the sensor by sensorIdentifier and the types by their IDs; the stored
        /// asset carries them as its sensor and types, and the time of the change as its last update.
        /// </summary>
        private JsonObject AssetWithSensor(JsonNode body)
        {
            var asset = body?.DeepClone().AsObject() ?? new JsonObject();
            var sensorId = asset["sensorIdentifier"]?.ToString();
            asset["sensorType"] ??= (asset["sensorTypeID"] ?? asset["sensorTypeId"])?.DeepClone();
            asset["assetType"] ??= asset["assetTypeID"]?.DeepClone();
            asset["lastUpdatedOn"] = DateTime.UtcNow;
            if (sensorId != null)
            {
                if (Items("asset").OfType<JsonObject>().Any(a => a["sensor"]?["sensorIdentifier"]?.ToString() == sensorId && a["assetID"]?.ToString() != asset["assetID"]?.ToString()))
                    throw new StubException(HttpStatusCode.Conflict, "AlreadyAssigned", $"Sensor {sensorId} is assigned to another asset");
                asset["sensor"] = new JsonObject { ["sensorIdentifier"] = sensorId, ["firmwareVersion"] = asset["firmwareVersion"]?.DeepClone(),
                    ["subscription"] = RegisteredSensor(sensorId)?["subscription"]?.DeepClone() };
            }
            // The profiles named by their ids are the sensor types' profiles of the package drop.
            if (asset["configurationProfileIDs"] is JsonArray ids)
                asset["configurationProfiles"] = new JsonArray(Items("sensorType").SelectMany(t => t["configurationProfiles"].AsArray())
                    .Where(p => ids.Any(i => i?.ToString() == p["configurationProfileId"].ToString())).Select(p => p.DeepClone()).ToArray());
            return asset;
        }

        /// <summary>
        /// An edit sends the asset properties it changed: each replaces the stored one of its type, the others stay;
        /// the asset's last update is the edit's time.
        /// </summary>
        private static JsonNode EditAsset(JsonObject asset, JsonNode body)
        {
            var changes = body?.DeepClone().AsObject() ?? new JsonObject();
            var properties = (asset["assetProperties"] as JsonArray ?? new JsonArray()).DeepClone().AsArray();
            foreach (var changed in (changes["assetProperties"] as JsonArray ?? new JsonArray()).ToList())
            {
                properties.Remove(properties.FirstOrDefault(p => p?["assetPropertyType"]?.ToString() == changed?["assetPropertyType"]?.ToString()));
                properties.Add(changed.DeepClone());
            }
            changes["assetProperties"] = properties;
            changes["lastUpdatedOn"] = DateTime.UtcNow;
            return Merge(asset, changes);
        }

        /// <summary>
        /// A measurement gives its asset the measurement types of the asset's firmware and asset type,
        /// valued from the newest trend point.
        /// </summary>
        private JsonNode AddMeasurement(JsonNode body)
        {
            var measurement = Add("measurement", "measurementID", body);
            var asset = Items("asset").OfType<JsonObject>().FirstOrDefault(a => a["uniqueID"]?.ToString() == measurement["assetUniqueID"]?.ToString());
            var trend = (measurement["trendData"] as JsonArray)?.OrderBy(t => t["measurementCreatedOn"]?.ToString()).LastOrDefault();
            var firmware = Items("firmware").OfType<JsonObject>().FirstOrDefault(f => f["sensorType"]["sensorTypeID"].ToString() == TypeId<SensorType>(asset?["sensorType"])
                && f["firmwareVersion"].ToString() == (asset["firmwareVersion"] ?? asset["sensor"]?["firmwareVersion"])?.ToString());
            if (trend != null && firmware?["measurementTypes"] is JsonArray types)
                asset["measurements"] = new JsonArray(types.Where(t => t["assetTypeID"].ToString() == TypeId<AssetType>(asset["assetType"])).Select(t =>
                {
                    var value = t.DeepClone().AsObject();
                    value["measurementValue"] = (trend["trendValues"] as JsonArray)?.FirstOrDefault(v => v["measurementTypeCode"]?.ToString() == t["measurementTypeCode"].ToString())?["value"]?.DeepClone();
                    value["timeStamp"] = trend["measurementCreatedOn"]?.DeepClone();
                    return value;
                }).ToArray());
            return measurement;
        }

        /// <summary>
        /// The asset and its sensor keep the version sent; the answer is the update the catalog has above it.
        /// </summary>
        private JsonNode UpdateFirmware(JsonObject asset, string firmwareVersion)
        {
            asset["firmwareVersion"] = firmwareVersion;
            foreach (var sensor in new[] { asset["sensor"] as JsonObject, RegisteredSensor(asset["sensor"]?["sensorIdentifier"]?.ToString()) }.Where(s => s != null))
                sensor["firmwareVersion"] = firmwareVersion;
            return AssetAnswer(asset)["firmwareUpdate"]?.DeepClone() ?? new JsonObject { ["updateAvailable"] = false };
        }

        /// <summary>
        /// A sensor gets one 30-day trial; a second activation is refused and the trial's end stays.
        /// </summary>
        private static JsonNode ActivateTrial(JsonObject sensor)
        {
            if (sensor["subscription"]?["isTrialSubscription"]?.GetValue<bool>() == true)
                throw new StubException(HttpStatusCode.Conflict, "TrialAlreadyActivated", $"The trial of sensor {sensor["sensorIdentifier"]} was already activated");
            return sensor["subscription"] = new JsonObject { ["isTrialSubscription"] = true, ["startDate"] = DateTime.UtcNow, ["endDate"] = DateTime.UtcNow.AddDays(30),
                ["subscriptionLevel"] = new JsonObject { ["id"] = 2, ["name"] = "Trial", ["description"] = "30-day trial" } };
        }

        /// <summary>
        /// The plants within 50 km of the position sent (great-circle distance).
        /// </summary>
        private JsonNode NearbyPlants(string latitude, string longitude)
        {
            double Radians(object value) => double.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture) * Math.PI / 180;
            double Kilometres(JsonNode plant) => 2 * 6371 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin((Radians(plant["locationLatitude"]) - Radians(latitude)) / 2), 2)
                + Math.Cos(Radians(latitude)) * Math.Cos(Radians(plant["locationLatitude"])) * Math.Pow(Math.Sin((Radians(plant["locationLongitude"]) - Radians(longitude)) / 2), 2)));
            return new JsonArray(Items("plant").Where(p => p["locationLatitude"] != null && p["locationLongitude"] != null && Kilometres(p) <= 50).Select(p => p.DeepClone()).ToArray());
        }

        /// <summary>
        /// The newest firmware of the sensor type asked for above the version the sensor runs, when known, is offered as its update.
        /// </summary>
        private JsonNode WithFirmwareUpdate(JsonObject sensor, string sensorTypeId)
        {
            Version VersionOf(JsonNode node) => Version.TryParse(node?.ToString(), out var version) ? version : new Version();
            var newest = sensor["firmwareVersion"] == null ? null : Items("firmware").OfType<JsonObject>()
                .Where(f => f["sensorType"]["sensorTypeID"].ToString() == sensorTypeId && VersionOf(f["firmwareVersion"]) > VersionOf(sensor["firmwareVersion"]))
                .OrderByDescending(f => VersionOf(f["firmwareVersion"])).FirstOrDefault();
            var answer = sensor.DeepClone();
            if (newest != null)
                answer["firmwareUpdate"] = new JsonObject { ["updateAvailable"] = true, ["updateFirmwareID"] = newest["firmwareID"].DeepClone(), ["updateFirmwareVersion"] = newest["firmwareVersion"].DeepClone() };
            return answer;
        }

        /// <summary>
        /// An asset is answered with the update of its sensor type (by name) above the asset's firmware
        /// and with its sensor's properties as registered (e.g. the authentication id).
        /// </summary>
        private JsonNode AssetAnswer(JsonNode asset)
        {
            var answer = WithFirmwareUpdate(asset.AsObject(), TypeId<SensorType>(asset["sensorType"]));
            var sensor = RegisteredSensor(asset["sensor"]?["sensorIdentifier"]?.ToString());
            if (answer["sensor"] is JsonObject details && sensor != null)
                details["properties"] = sensor["properties"]?.DeepClone();
            return answer;
        }

        /// <summary>
        /// The number of a type that an asset keeps by its name (or number), as the catalogs name it; null for none.
        /// </summary>
        private static string TypeId<T>(JsonNode type) where T : struct, Enum =>
            Enum.TryParse<T>(type?.ToString(), out var value) ? Convert.ToInt32(value).ToString() : null;

        /// <summary>
        /// The firmware file as stored, downloaded without a session as the app fetches it.
        /// </summary>
        private JsonNode FirmwareFile(Request request) =>
            JsonValue.Create(Convert.FromBase64String(Find("firmware", "firmwareID", request["id"])["content"].ToString()));

        private JsonNode Remove(string collection, JsonObject item)
        {
            Items(collection).Remove(item);
            return null;
        }

        private JsonObject RegisteredSensor(string sensorIdentifier) =>
            Items("sensor").OfType<JsonObject>().FirstOrDefault(s => s["sensorIdentifier"]?.ToString() == sensorIdentifier);

        private JsonObject Sensor(string sensorIdentifier, JsonNode sensorTypeId, bool create)
        {
            var sensor = RegisteredSensor(sensorIdentifier);
            if (sensor == null && !create)
                throw new StubException(HttpStatusCode.NotFound, "SENSOR_ID_DOES_NOT_EXIST", $"Sensor {sensorIdentifier} is not registered");
            return sensor ?? Add("sensor", "sensorID", new JsonObject
            {
                ["sensorIdentifier"] = sensorIdentifier,
                ["sensorType"] = new JsonObject { ["sensorTypeID"] = sensorTypeId?.DeepClone() },
                ["properties"] = new JsonArray()
            });
        }

        /// <summary>
        /// A gateway collects the sensors of its plant's assets that are in range (registered with a signal
        /// strength), heard as strongly as the phone hears them.
        /// </summary>
        private JsonNode GatewayWithSensors(JsonNode gateway)
        {
            var answer = gateway.DeepClone();
            answer["sensors"] = new JsonArray(Items("asset").Where(a => a["plantID"]?.ToString() == gateway["plantID"]?.ToString())
                .Select(a => RegisteredSensor(a["sensor"]?["sensorIdentifier"]?.ToString())).Where(s => s?["rssi"] != null).Select(s => (JsonNode)new JsonObject
                {
                    ["sensorIdentifier"] = s["sensorIdentifier"].DeepClone(), ["rssi"] = s["rssi"].DeepClone(), ["firmwareVersion"] = s["firmwareVersion"]?.DeepClone(),
                    ["collectedByDeviceUniqueID"] = gateway["deviceUID"]?.DeepClone(), ["collectedByDeviceTypeID"] = (int)DataTransferObjects.Enumerations.DeviceType.Gateway
                }).ToArray());
            return answer;
        }

        /// <summary>
        /// An event is listed with its description and as a group of its own, open until it is closed.
        /// </summary>
        private JsonNode AddEvent(JsonNode body)
        {
            var added = Add("event", "eventLogID", body);
            added["eventDescription"] = added["eventLogDescription"]?.DeepClone();
            added["eventLogIDList"] = new JsonArray(added["eventLogID"].DeepClone());
            added["eventLogCreatedOn"] = DateTime.UtcNow;
            added["isClosed"] = false;
            return added;
        }

        private JsonNode CloseEvents(JsonNode body)
        {
            foreach (var id in body?["eventLogIDList"]?.AsArray() ?? new JsonArray())
                Merge(Find("event", "eventLogID", id?.ToString()), new JsonObject { ["isClosed"] = true, ["closingReason"] = body["closingReason"]?.DeepClone(), ["comment"] = body["comment"]?.DeepClone() });
            return null;
        }

        /// <summary>
        /// The picture's content is kept and served from its path; the asset lists the picture without it.
        /// </summary>
        private JsonNode AddPicture(JsonObject asset, JsonNode body)
        {
            var uniqueId = body?["uniqueId"]?.ToString() ?? Guid.NewGuid().ToString();
            var picture = new JsonObject
            {
                ["uniqueId"] = uniqueId, ["pictureType"] = body?["pictureType"]?.DeepClone(), ["timestamp"] = DateTime.UtcNow,
                ["picturePath"] = new JsonArray(new JsonObject { ["path"] = $"{Url}/Asset/Picture/File/{uniqueId}", ["size"] = "FullSize" })
            };
            Items("picture").Add(new JsonObject { ["uniqueId"] = uniqueId, ["content"] = body?["fileContent"]?.DeepClone() });
            (asset["assetPictures"] ??= new JsonArray()).AsArray().Add(picture);
            return picture.DeepClone();
        }

        /// <summary>
        /// A picture's file, fetched without a session as an image loader does.
        /// </summary>
        private JsonNode PictureFile(Request request) =>
            JsonValue.Create(Convert.FromBase64String(Find("picture", "uniqueId", request["uniqueId"])["content"].ToString()));

        private static JsonNode Remove(JsonArray pictures, string uniqueId)
        {
            pictures?.Remove(pictures.FirstOrDefault(p => p?["uniqueId"]?.ToString() == uniqueId));
            return null;
        }

        private JsonNode AddLabel(JsonObject asset, string label)
        {
            (asset["labels"] ??= new JsonArray()).AsArray().Add(label);
            return new JsonObject { ["labelID"] = asset["labels"].AsArray().Count, ["labelAssignedOn"] = DateTime.UtcNow, ["labelValue"] = label };
        }

        /// <summary>
        /// Posted features are kept on the sensor of the asset that carries it, each replacing the one of its key.
        /// </summary>
        private JsonNode AddSensorFeatures(JsonNode body)
        {
            var sensorId = body?["sensorIdentifier"]?.ToString();
            foreach (var sensor in Items("asset").Select(a => a["sensor"]).OfType<JsonObject>().Where(s => s["sensorIdentifier"]?.ToString() == sensorId))
            {
                var features = (sensor["features"] ??= new JsonArray()).AsArray();
                foreach (var feature in body["features"]?.AsArray() ?? new JsonArray())
                {
                    features.Remove(features.FirstOrDefault(f => f?["featureKey"]?.ToString() == feature?["featureKey"]?.ToString()));
                    features.Add(feature?.DeepClone());
                }
            }
            return Add("sensorFeature", "sensorFeatureRequestID", body);
        }

        /// <summary>
        /// The values of each measurement type asked for (ids, as the firmware catalog names them)
        /// in the trend points of the asset's uploads taken between from and to.
        /// </summary>
        private JsonNode MeasurementValues(Request request)
        {
            var ids = (request["measurementTypes"] ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
            DateTimeOffset Time(object value) => DateTimeOffset.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
            var from = Time(request["from"]);
            var to = Time(request["to"]);
            var points = Items("measurement").Where(m => m["assetID"]?.ToString() == request["assetID"])
                .SelectMany(m => m["trendData"]?.AsArray() ?? new JsonArray()).Where(t => Time(t["measurementCreatedOn"]) >= from && Time(t["measurementCreatedOn"]) <= to).ToList();
            var types = Items("firmware").SelectMany(f => f["measurementTypes"]?.AsArray() ?? new JsonArray())
                .Where(t => ids.Contains(t["measurementTypeID"].ToString())).GroupBy(t => t["measurementTypeID"].ToString()).Select(g => g.First());
            return new JsonArray(types.Select(t => (JsonNode)new JsonObject
            {
                ["measurementTypeID"] = t["measurementTypeID"].DeepClone(), ["measurementTypePrecision"] = t["measurementTypePrecision"]?.DeepClone(),
                ["measurementTypeName"] = t["measurementTypeName"]?.DeepClone(),
                ["measurements"] = new JsonArray(points.Select(p => (p["measurementCreatedOn"], (p["trendValues"] as JsonArray)?.FirstOrDefault(v => v["measurementTypeCode"]?.ToString() == t["measurementTypeCode"].ToString())))
                    .Where(v => v.Item2 != null).Select(v => (JsonNode)new JsonObject { ["measurementValue"] = v.Item2["value"]?.DeepClone(), ["measurementCreated"] = v.Item1.DeepClone() }).ToArray())
            }).ToArray());
        }

        /// <summary>
        /// The parts named in the nameplate of the newest asset with the serial number: its bearings and
        /// part numbers, each named as its asset type names the property; none for an unknown serial.
        /// </summary>
        private JsonNode SpareParts(string serialNumber)
        {
            var asset = string.IsNullOrEmpty(serialNumber) ? null : Items("asset").LastOrDefault(a => a["serialNumber"]?.ToString() == serialNumber);
            var typeName = Enum.TryParse<DataTransferObjects.Enumerations.AssetType>(asset?["assetType"]?.ToString(), out var type) ? type.ToString() : null;
            var catalog = Items("assetType").FirstOrDefault(t => t["assetTypeID"]?.ToString() == typeName)?["assetProperties"]?.AsArray() ?? new JsonArray();
            var parts = (asset?["assetProperties"] as JsonArray ?? new JsonArray())
                .Where(p => System.Text.RegularExpressions.Regex.IsMatch(p["assetPropertyType"]?.ToString() ?? string.Empty, "(Bearing|BearingNumber|PartNumber)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase)
                    && !string.IsNullOrEmpty(p["assetPropertyValue"]?.ToString())).ToList();
            return new JsonArray(parts.Select((p, i) => (JsonNode)new JsonObject
            {
                ["item"] = (i + 1).ToString(), ["partCode"] = p["assetPropertyValue"].ToString(), ["quantity"] = 1,
                ["productName"] = catalog.FirstOrDefault(c => c["assetPropertyType"]?.ToString() == p["assetPropertyType"].ToString())?["assetPropertyName"]?.DeepClone() ?? p["assetPropertyType"].ToString()
            }).ToArray());
        }

        private JsonNode SetSensorProperty(JsonNode body, string key)
        {
            var properties = Sensor(body?["sensorIdentifier"]?.ToString(), body?["sensorTypeID"], true)["properties"].AsArray();
            properties.Remove(properties.FirstOrDefault(p => p["propertyKey"]?.ToString() == key));
            properties.Add(new JsonObject { ["propertyKey"] = key, ["propertyValue"] = body?["value"]?.DeepClone() });
            return null;
        }
    }
}
