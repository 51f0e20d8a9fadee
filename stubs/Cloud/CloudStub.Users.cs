// Stand-in replacement of the cloud REST API: each user's own state (profile, unit standard,
// organization), the product info of an asset's serial number and the plants with their health.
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
        /// <summary>
        /// The organizations users join, the measurement unit groups (a metric and an imperial unit
        /// each) and the routes of the users' own state.
        /// </summary>
        private void AddUserRoutes()
        {
            Items("organization").Add(new JsonObject { ["organizationID"] = OrganizationId, ["organizationName"] = "Organization" });
            Items("organization").Add(new JsonObject { ["organizationID"] = OrganizationId + 1, ["organizationName"] = "Service partner" });
            JsonObject Unit(string symbol, MeasurementUnitStandard standard, double rate) =>
                new JsonObject { ["measurementUnitSymbol"] = symbol, ["measurementUnitStandard"] = standard.ToString(), ["measurementUnitConversionRate"] = rate };
            Items("measurementUnit").Add(new JsonObject { ["measurementUnitGroupID"] = 1, ["measurementUnitGroupName"] = "Velocity",
                ["measurementUnits"] = new JsonArray(Unit("mm/s", MeasurementUnitStandard.Metric, 1), Unit("in/s", MeasurementUnitStandard.Imperial, 0.03937)) });
            Items("measurementUnit").Add(new JsonObject { ["measurementUnitGroupID"] = 2, ["measurementUnitGroupName"] = "Length",
                ["measurementUnits"] = new JsonArray(Unit("mm", MeasurementUnitStandard.Metric, 1), Unit("in", MeasurementUnitStandard.Imperial, 0.03937)) });

            Route("GET", "/UserProfile", r => UserOf(r)["profile"].DeepClone());
            Route("PUT", "/UserProfile", r => UpdateProfile(UserOf(r)["profile"].AsObject(), r.Body));
            Route("POST", "/UserProfile", r => UserOf(r)["profile"]["userMeasurementUnits"] = UserUnits(Enum.TryParse<MeasurementUnitStandard>(r["standard"], true, out var standard)
                ? standard : throw new StubException(HttpStatusCode.BadRequest, "ValidationError", $"No unit standard {r["standard"]}")));
            Route("POST", "/User/Delete", r =>
            {
                _tokens.Remove(r.Token);
                return Remove("user", UserOf(r));
            });
            Route("PUT", "/User/Organization", r => Join(UserOf(r), Items("organization").OfType<JsonObject>()
                .FirstOrDefault(o => string.Equals(o["organizationName"].ToString(), r.Body?["organizationName"]?.ToString(), StringComparison.OrdinalIgnoreCase))
                ?? throw new StubException(HttpStatusCode.NotFound, "NotFound", $"No organization named {r.Body?["organizationName"]}")));
            Route("POST", "/User/OrganizationReference", r => Join(UserOf(r), Organization(Items("user").OfType<JsonObject>()
                .FirstOrDefault(u => string.Equals(u["userName"].ToString(), r.Body?["emailAddress"]?.ToString(), StringComparison.OrdinalIgnoreCase))
                ?? throw new StubException(HttpStatusCode.NotFound, "NotFound", $"No member with the email address {r.Body?["emailAddress"]}"))));
            Route("GET", "/Asset/ProductInfo", r => ProductInfo(r["serialNumber"]));
            Route("GET", "/Plant/Health", r => new JsonArray(Items("plant").OfType<JsonObject>()
                .Where(p => p["organizationID"]?.ToString() == (r["organizationId"] ?? UserOf(r)["organizationID"].ToString())).Select(PlantWithHealth).ToArray()));
        }

        /// <summary>
        /// The user that signed in with the token's claims; a user met first starts in the
        /// organization, with the metric units.
        /// </summary>
        private JsonObject UserOf(Request request) => User(Claims(request.Token)?["UserName"]?.ToString());

        private JsonObject User(string userName)
        {
            var user = Items("user").OfType<JsonObject>().FirstOrDefault(u => u["userName"].ToString() == userName);
            if (user == null)
                Items("user").Add(user = new JsonObject
                {
                    ["userName"] = userName, ["organizationID"] = OrganizationId,
                    ["profile"] = new JsonObject { ["userMeasurementUnits"] = UserUnits(MeasurementUnitStandard.Metric) }
                });
            return user;
        }

        private JsonObject Organization(JsonObject user) =>
            Items("organization").OfType<JsonObject>().First(o => o["organizationID"].ToString() == user["organizationID"].ToString());

        /// <summary>
        /// The claims of a token (header.claims.signature, base64url); null when it has none.
        /// </summary>
        private static JsonNode Claims(string token)
        {
            var claims = token?.Split('.').ElementAtOrDefault(1)?.Replace('-', '+').Replace('_', '/');
            try { return claims == null ? null : JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(claims.PadRight(claims.Length + (4 - claims.Length % 4) % 4, '=')))); }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// The user's unit of each group in the standard.
        /// </summary>
        private JsonArray UserUnits(MeasurementUnitStandard standard) => new JsonArray(Items("measurementUnit").Select(g => (JsonNode)new JsonObject
        {
            ["measurementUnitGroupID"] = g["measurementUnitGroupID"].DeepClone(), ["measurementUnitGroupName"] = g["measurementUnitGroupName"].DeepClone(),
            ["measurementUnitStandard"] = standard.ToString(),
            ["measurementUnitSymbol"] = g["measurementUnits"].AsArray().First(u => u["measurementUnitStandard"].ToString() == standard.ToString())["measurementUnitSymbol"].DeepClone()
        }).ToArray());

        /// <summary>
        /// The sent members replace the stored ones; the selected language becomes the profile's.
        /// </summary>
        private static JsonNode UpdateProfile(JsonObject profile, JsonNode changes)
        {
            Merge(profile, changes);
            if (changes?["selectedLanguageCode"] != null)
                profile["userLanguage"] = new JsonObject { ["languageCode"] = changes["selectedLanguageCode"].DeepClone() };
            return null;
        }

        private JsonNode Join(JsonObject user, JsonObject organization)
        {
            user["organizationID"] = organization["organizationID"].DeepClone();
            return new JsonObject
            {
                ["organizationID"] = organization["organizationID"].DeepClone(), ["organizationName"] = organization["organizationName"].DeepClone(),
                ["isPrivateOrganization"] = false, ["joinedOn"] = DateTime.UtcNow
            };
        }

        /// <summary>
        /// A plant added without an organization is one of the user's organization.
        /// </summary>
        private JsonNode AddPlant(Request request)
        {
            var plant = Add("plant", "plantID", request.Body);
            if ((int?)plant["organizationID"] is null or 0)
                plant["organizationID"] = UserOf(request)["organizationID"].DeepClone();
            return plant;
        }

        /// <summary>
        /// The stored data of the asset with the serial number, a key/value row each.
        /// </summary>
        private JsonNode ProductInfo(string serialNumber)
        {
            var asset = Items("asset").OfType<JsonObject>().FirstOrDefault(a => !string.IsNullOrEmpty(serialNumber) && a["serialNumber"]?.ToString() == serialNumber)
                ?? throw new StubException(HttpStatusCode.NotFound, "NotFound", $"No product with the serial number {serialNumber}");
            var plant = Items("plant").FirstOrDefault(p => p["plantID"].ToString() == asset["plantID"]?.ToString());
            var rows = new (string Key, JsonNode Value)[]
            {
                ("Asset name", asset["assetName"]), ("Serial number", asset["serialNumber"]), ("Asset type", asset["assetType"]), ("Plant", plant?["plantName"]),
                ("Sensor", asset["sensor"]?["sensorIdentifier"]), ("Firmware version", asset["firmwareVersion"] ?? asset["sensor"]?["firmwareVersion"])
            }.Concat((asset["assetProperties"] as JsonArray ?? new JsonArray()).Select(p => (Key: p["assetPropertyType"]?.ToString(), Value: p["assetPropertyValue"])));
            return new JsonArray(rows.Where(r => r.Value != null).Select(r => (JsonNode)new JsonObject { ["key"] = r.Key, ["value"] = r.Value.ToString() }).ToArray());
        }

        /// <summary>
        /// A plant's health is the worst of its assets': an open alarm is critical, an open alert
        /// weak, measurements without either healthy; without any of these it is undefined.
        /// </summary>
        private JsonNode PlantWithHealth(JsonObject plant)
        {
            AssetHealthStatus Health(JsonNode asset)
            {
                var open = Items("event").Where(e => e["assetID"]?.ToString() == asset["assetID"].ToString() && e["isClosed"]?.ToString() != "true")
                    .Select(e => Enum.TryParse<EventLogType>(e["eventTypeID"]?.ToString(), out var type) ? type : EventLogType.All).ToList();
                return open.Contains(EventLogType.Alarms) ? AssetHealthStatus.Critical : open.Contains(EventLogType.Alerts) ? AssetHealthStatus.Weak
                    : (asset["measurements"] as JsonArray)?.Count > 0 ? AssetHealthStatus.Healthy : AssetHealthStatus.Undefined;
            }
            var answer = plant.DeepClone();
            answer["healthStatus"] = new JsonObject { ["healthCode"] = Items("asset").Where(a => a["plantID"]?.ToString() == plant["plantID"].ToString())
                .Select(Health).DefaultIfEmpty(AssetHealthStatus.Undefined).Max().ToString() };
            return answer;
        }
    }
}
