/*
 * Deserializes API replies with JavaScriptSerializer, optionally first rewriting a types object
 * keyed by numbers into arrays that bind to lists.
 */
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace solvoVo
{
    public static class Utility
    {
        public static T Deserialize<T>(string str, params object[] model)
        {
            var sr = new JavaScriptSerializer();
            // Rewriting runs only when the first extra argument is the int 0; any other boxed type
            // fails the cast.
            if (model.Length > 0 && (int)model[0] == 0)
            {
                // [10.01/2018] Begin Xu ly json co key tu 0
                string indexes = str.Substring(str.IndexOf("\"types\":{"), str.IndexOf("}}}") - str.IndexOf("\"types\":{")).Replace("\"types\":{", "");
                // For types {"1":"Card","2":"Bank"}, this leaves "1","2", and the next line wraps
                // each key as {"index":"1"}.
                indexes = Regex.Replace(indexes, ":\"[A-z.() ]*\"", "");
                indexes = "indexes:[{\"index\":" + indexes.Replace(",", "},{\"index\":") + "}]";
                string type = "\"types\":{\"[0-9]*\"";
                string type1 = ",\"[0-9]*\"";
                // Numeric keys become name objects, giving types:[{"name":"Card"},{"name":"Bank"}.
                str = Regex.Replace(str, type1, "},{\"name\"");
                str = Regex.Replace(str, type, "types:[{\"name\"");
                // This needs types to close data and the root, so the first }}} gets the array's
                // end and indexes.
                str = str.Replace("}}}", "}]," + indexes + "}}");
                // [10.01/2018] End
            }
            return sr.Deserialize<T>(str);
        }
    }
}
