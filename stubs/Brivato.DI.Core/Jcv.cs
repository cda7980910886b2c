// Stand-in for the maker's library Brivato.DI.Core (not to be had here): JSON for the site's calls,
// handed on to Newtonsoft.Json. A call's parameters go as one JSON array (byte[] as base64); the
// site answers {"Success": true|false, "Message": "...", "Result": ...}.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brivato.DI.Core
{
    public static class Jcv
    {
        public static string PaToJson(object[] methodParams)
        {
            return JsonConvert.SerializeObject(methodParams);
        }

        public static HttpResult ToResult(string json, Type returnType)
        {
            JObject obj = JObject.Parse(json);
            HttpResult res = new HttpResult();
            res.Success = (bool)obj["Success"];
            res.Message = (string)obj["Message"];
            JToken result = obj["Result"];
            if (res.Success && returnType != typeof(void) && result != null && result.Type != JTokenType.Null)
                res.Result = result.ToObject(returnType);
            return res;
        }
    }

    public class HttpResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }

        public bool IsFail()
        {
            return !Success;
        }

        public Exception ToExcept()
        {
            return new Exception(Message);
        }
    }
}
