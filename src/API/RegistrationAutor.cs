/*
 * Maps the registration reply onto typed objects with the email, cookie, password confirmation and
 * API key.
 */
using System.Web.Script.Serialization;

namespace solvoVo
{
    class RegistrationAutor
    {
        public class Data
        {
            public string email { get; set; }
            public string cookie { get; set; }
            public string passwordApprove { get; set; }
            public string apiKey { get; set; }
        }

        public class RootObject
        {
            public string action { get; set; }
            public Data data { get; set; }
        }

        /// <summary>
        /// No model argument is passed, so the reply is deserialized unchanged.
        /// </summary>
        public static RootObject GetAnswer(string strAnswer)
        {
            return Utility.Deserialize<RootObject>(strAnswer);
        }

    }
}
