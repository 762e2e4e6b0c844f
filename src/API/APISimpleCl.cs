using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;

namespace solvoVo
{
    // Client of the pool account's API: plain HTTP POSTs, JSON answers in the shapes of src/API/*.cs.
    // Its base address is the "PoolApiAddress" setting of App.config.
    class APISimpleCl
    {
        private const string Success = "success";

        private Global.ForErrorMesWhenWorkWithApi ErrorMes;
        private string Email;
        private string Password;
        private string ApiKey;
        private bool Refused;
        private static readonly string BaseAdr = ConfigurationManager.AppSettings["PoolApiAddress"];

        public APISimpleCl(Global.ForErrorMesWhenWorkWithApi err, string email, string password)
        {
            ErrorMes = err;
            Email = email;
            Password = password;
        }

        private string Request(string action, NameValueCollection values)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    return Encoding.UTF8.GetString(client.UploadValues(BaseAdr + action, "POST", values));
                }
            }
            catch (Exception)
            {
                LogFile.Add("APISimpleCl " + action, 1);
                ErrorMes(Global.AllPhrases["Error_conection"].ToString());
                return null;
            }
        }

        private string RequestSigned(string action, NameValueCollection values)
        {
            if (Refused)
                return null;
            if (ApiKey == null)
            {
                string answer = Request("login", new NameValueCollection { { "email", Email }, { "password", Password } });
                if (answer == null)
                    return null;
                RegistrationAutor.RootObject autor = RegistrationAutor.GetAnswer(answer);
                if (autor == null || autor.data == null || string.IsNullOrEmpty(autor.data.apiKey))
                {
                    Refused = true;
                    ErrorMes(Global.AllPhrases["Wrong_username_or_password"].ToString());
                    return null;
                }
                ApiKey = autor.data.apiKey;
            }
            values.Add("apiKey", ApiKey);
            return Request(action, values);
        }

        private bool CheckResult(string action, string result)
        {
            if (result == Success)
                return true;
            ErrorMes(string.Format("{0}: {1}", action, result));
            return false;
        }

        public bool GetAllDestinAPI(ref List<string> names, ref List<int> typeIds)
        {
            try
            {
                string answer = RequestSigned("destination_types", new NameValueCollection());
                if (answer == null)
                    return false;
                AvailableDestinations.RootObject types = AvailableDestinations.GetAnswer(answer);
                for (int i = 0; i < types.data.types.Count; i++)
                {
                    names.Add(types.data.types[i].name);
                    typeIds.Add(int.Parse(types.data.indexes[i].index));
                }
                return true;
            }
            catch (Exception)
            {
                LogFile.Add("GetAllDestinAPI", 1);
                ErrorMes("destination_types");
                return false;
            }
        }

        public bool GetUserDestAPI(ref GetUserDestCl.RootObject dest)
        {
            string answer = RequestSigned("destinations", new NameValueCollection());
            dest = answer == null ? null : GetUserDestCl.GetAnswer(answer);
            if (dest != null && (dest.data == null || dest.data.destinations == null))
                dest = null;
            return dest != null;
        }

        public bool AddDestAPI(int typeId, string value, string comment, bool isDefault)
        {
            return ChangeDest("add_destination", new NameValueCollection { { "type", typeId.ToString() }, { "data", value }, { "comment", comment }, { "default", isDefault ? "1" : "0" } });
        }

        public bool EditDestAPI(int destId, int typeId, string value, string comment, bool isDefault)
        {
            return ChangeDest("edit_destination", new NameValueCollection { { "id", destId.ToString() }, { "type", typeId.ToString() }, { "data", value }, { "comment", comment }, { "default", isDefault ? "1" : "0" } });
        }

        public bool DeleteDestAPI(int destId)
        {
            return ChangeDest("delete_destination", new NameValueCollection { { "id", destId.ToString() } });
        }

        private bool ChangeDest(string action, NameValueCollection values)
        {
            string answer = RequestSigned(action, values);
            if (answer == null)
                return false;
            AddDestination.RootObject result = AddDestination.GetAnswer(answer);
            return CheckResult(action, result.data == null ? null : result.data.result);
        }

        public bool PayoutAPI(int destinationId, string amount)
        {
            string answer = RequestSigned("payout", new NameValueCollection { { "destination_id", destinationId.ToString() }, { "amount", amount } });
            if (answer == null)
                return false;
            PayoutMoneyCl.RootObject result = PayoutMoneyCl.GetAnswer(answer);
            return CheckResult("payout", result.data == null ? null : result.data.result);
        }
    }
}
