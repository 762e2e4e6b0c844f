/*
 * Maps the payout reply onto typed objects holding the amount, the result and the destination id.
 */
using System.Web.Script.Serialization;

namespace solvoVo
{
    class PayoutMoneyCl
    {
        public class Data
        {
            /// <summary>
            /// These values are typed as strings, unlike the int ids in the destination classes.
            /// </summary>
            public string amount { get; set; }
            public string result { get; set; }
            public string destination_id { get; set; }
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
