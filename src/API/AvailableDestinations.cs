/*
 * Maps the available-destinations reply onto lists of type names and their keys; the raw reply is
 * reshaped before it fits these classes.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace solvoVo
{
    class AvailableDestinations
    {
        public class Type
        {
            public string name { get; set; }
        }

        public class Data
        {
            public List<Type> types { get; set; }
            /// <summary>
            /// Utility builds this list from the numeric keys of the reply's types object.
            /// </summary>
            public List<Index> indexes { get; set; }
        }

        public class Index
        {
            public string index { get; set; }
        }

        public class RootObject
        {
            public string action { get; set; }
            public Data data { get; set; }
        }

        public static RootObject GetAnswer(string strAnswer)
        {
            // The 0 argument makes Utility turn the keyed types object into both lists.
            return Utility.Deserialize<RootObject>(strAnswer, 0);
        }
    }
}
