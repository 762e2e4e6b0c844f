/*
 * Maps the reply listing a user's saved destinations into a list of entries, read straight through
 * Utility without reshaping.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace solvoVo
{
    public class GetUserDestCl
    {
        public class Destination
        {
            /// <summary>
            /// The id is an int here, while the payout reply carries its destination id as a
            /// string.
            /// </summary>
            public int id { get; set; }
            public string type { get; set; }
            public string comment { get; set; }
            public string data { get; set; }
            /// <summary>
            /// The @ prefix lets the C# keyword serve as the property name, so the JSON key default
            /// binds here; it is an int, not a bool.
            /// </summary>
            public int @default { get; set; }
        }

        public class Data
        {
            public List<Destination> destinations { get; set; }
        }

        public class RootObject
        {
            public string action { get; set; }
            public Data data { get; set; }
        }

        public static RootObject GetAnswer(string strAnswer)
        {
            return Utility.Deserialize<RootObject>(strAnswer);
        }
    }
}
