/*
 * Maps the JSON reply to an add-destination request onto typed objects: the action name plus a
 * data block with a result, an id and a data string.
 */
using System.Web.Script.Serialization;

namespace solvoVo
{
    class AddDestination
    {
        public class Data
        {
            public string result { get; set; }
            public int id { get; set; }
            public string data { get; set; }
        }

        public class RootObject
        {
            public string action { get; set; }
            public Data data { get; set; }
        }

        /// <summary>
        /// Plain deserialization, with no key rewriting requested.
        /// </summary>
        public static RootObject GetAnswer(string strAnswer)
        {
            return Utility.Deserialize<RootObject>(strAnswer);
        }
    }
}
