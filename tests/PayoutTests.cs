using System.Collections.Generic;
using PoolApiStandIn;
using solvoVo;
using Xunit;

namespace solvoVo.Tests
{
    public class PoolApiFixture
    {
        public PoolApiFixture()
        {
            new LangCl();
            PoolApiServer server = new PoolApiServer(18090);
            server.AddAccount("miner@example.com", "secret", 1.0);
            server.Start();
        }
    }

    public class PayoutTests : IClassFixture<PoolApiFixture>
    {
        private readonly List<string> Errors = new List<string>();

        private APISimpleCl Api(string password)
        {
            return new APISimpleCl(mes => Errors.Add(mes), "miner@example.com", password);
        }

        private GetUserDestCl.Destination Find(APISimpleCl api, string data)
        {
            GetUserDestCl.RootObject dest = new GetUserDestCl.RootObject();
            Assert.True(api.GetUserDestAPI(ref dest));
            return dest.data.destinations.Find(d => d.data == data);
        }

        [Fact]
        public void DestinationTypesComeWithTheirNumbers()
        {
            List<string> names = new List<string>();
            List<int> ids = new List<int>();
            Assert.True(Api("secret").GetAllDestinAPI(ref names, ref ids));
            Assert.Equal(names.Count, ids.Count);
            Assert.Equal(2, ids[names.IndexOf("QIWI")]);
            Assert.Equal(5, ids[names.IndexOf("Phone Number (rus)")]);
        }

        [Fact]
        public void DestinationIsAddedEditedAndDeleted()
        {
            APISimpleCl api = Api("secret");
            Assert.True(api.AddDestAPI(2, "+79001234567", "wallet", true));
            GetUserDestCl.Destination added = Find(api, "+79001234567");
            Assert.Equal("QIWI", added.type);
            Assert.Equal("wallet", added.comment);
            Assert.Equal(1, added.@default);

            Assert.True(api.EditDestAPI(added.id, 5, "79007654321", "phone", true));
            Assert.Null(Find(api, "+79001234567"));
            GetUserDestCl.Destination edited = Find(api, "79007654321");
            Assert.Equal(added.id, edited.id);
            Assert.Equal("Phone Number (rus)", edited.type);
            Assert.Equal("phone", edited.comment);

            Assert.True(api.DeleteDestAPI(added.id));
            Assert.Null(Find(api, "79007654321"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void PayoutToADestinationSucceedsWithinTheBalance()
        {
            APISimpleCl api = Api("secret");
            Assert.True(api.AddDestAPI(1, "1BitcoinAddressForPayout", "", false));
            int id = Find(api, "1BitcoinAddressForPayout").id;
            Assert.True(api.PayoutAPI(id, "0.1"));
            Assert.Empty(Errors);

            Assert.False(api.PayoutAPI(id, "1000"));
            Assert.Contains("insufficient balance", Errors[0]);
        }

        [Fact]
        public void WrongPasswordFailsWithOneMessageAndNoDestinations()
        {
            APISimpleCl api = Api("wrong");
            List<string> names = new List<string>();
            List<int> ids = new List<int>();
            Assert.False(api.GetAllDestinAPI(ref names, ref ids));
            GetUserDestCl.RootObject dest = new GetUserDestCl.RootObject();
            Assert.False(api.GetUserDestAPI(ref dest));
            Assert.Null(dest);
            Assert.Empty(names);
            Assert.Equal(new[] { Global.AllPhrases["Wrong_username_or_password"].ToString() }, Errors);
        }
    }
}
