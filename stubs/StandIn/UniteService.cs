// Stand-in for Unite's people API, not the real one. The token and the people it starts with come
// from data/unite.json; people then live in memory, so a PUT is seen by later GETs.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BririMex.StandIn
{
    public class UniteService
    {
        private readonly string mstrToken;
        private readonly ConcurrentDictionary<string, string> mcolPeople = new ConcurrentDictionary<string, string>();

        public UniteService(string strDataFile)
        {
            JsonNode objData = JsonNode.Parse(File.ReadAllText(strDataFile));
            mstrToken = (string)objData["Token"];
            foreach (KeyValuePair<string, JsonNode> objPerson in objData["People"].AsObject())
            {
                mcolPeople[objPerson.Key] = objPerson.Value.ToJsonString();
            }
        }

        public IResult Get(string strAuthorization, string strID)
        {
            if (strAuthorization != "Token token=" + mstrToken)
            {
                return (Results.Json(new { error = "Unauthorized" }, statusCode: 401));
            }
            if (!mcolPeople.TryGetValue(strID, out string strPerson))
            {
                return (Results.Json(new { error = "No person " + strID }, statusCode: 404));
            }
            return (Results.Text(strPerson, "application/json"));
        }

        public IResult Put(string strAuthorization, string strID, string strBody)
        {
            if (strAuthorization != "Token token=" + mstrToken)
            {
                return (Results.Json(new { error = "Unauthorized" }, statusCode: 401));
            }
            try
            {
                JsonDocument.Parse(strBody).Dispose();
            }
            catch (JsonException ex)
            {
                return (Results.Json(new { error = "Body is not JSON: " + ex.Message }, statusCode: 400));
            }
            mcolPeople[strID] = strBody;
            return (Results.Ok());
        }
    }
}
