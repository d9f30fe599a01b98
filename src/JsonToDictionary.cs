/*
 * Holds the same JSON helpers as IAddition for callers that have no IAddition. Parsing behaves the
 * same way, while ToJson adds the raw values without wrapping them in JsonData.
 */
using System;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public static class JsonToDictionary
{
    public static Dictionary<string,string> ToDictoryary (string jsonStr )
    {
        JsonReader reader = new JsonReader (jsonStr);
        JsonData jd = JsonMapper.ToObject ( reader );


        Dictionary<string,string> dic = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);
        if ( !jd.IsObject )	return dic;
        IDictionary j = jd as IDictionary;

        foreach ( string key in j.Keys )
        {
            dic.Add ( key, j[key].ToString() );
        }

        return dic;
    }

    public static string ToJson(Dictionary<string, string> dic)
    {
        // Any exception while building or serialising the object becomes the text "{}", so callers
        // always get JSON text back.
        try
        {
            JsonData jd = new JsonData();
            jd.SetJsonType(JsonType.Object);
            IDictionary j = jd as IDictionary;

            if (dic == null)
                return jd.ToString();

            foreach (string key in dic.Keys)
            {
                j.Add(key, dic[key]);
            }
            return jd.ToJson();
        }
        catch (Exception)
        {
            return "{}";
        }
    }
}
