/*
 * Checks how ValviraCommuncation handles server answers, using the requests that
 * ValviraServerProcess prints: a refused token must yield no storage list, and repeated transcoder
 * setup must attach only one local transcoder.
 */
using QuameRex.Communcations;
using QuameRex.Models;
using Xunit;

namespace QuameRex.Tests
{
    public class ValviraRulesTests : TestPlace
    {
        [Fact]
        public void RefusedTokenGivesNoStorageList()
        {
            using (var server = new ValviraServerProcess())
            {
                // The token "refused" is kept in memory only, and the server answers it with 401,
                // as the expected request line shows.
                new Config().SaveCredentialsToMemory(new DataServices.AuthInfo { app_id = "app", token = "refused" });

                Assert.Null(new ValviraCommuncation().GetStorages().objects);
                Assert.NotNull(server.Served("GET /API/files/v1/storages/?sort=name,asc&method=FILE&per_page=100 401"));
            }
        }

        [Fact]
        public void OnlyTheFirstLocalTranscoderOfEachKindAskedForIsAttached()
        {
            using (var server = new ValviraServerProcess())
            {
                var valvira = new ValviraCommuncation();
                Assert.True(valvira.AuthenticateNewUser(false));
                Assert.True(valvira.CreateNewStorage("Studio", Work));

                Assert.True(valvira.SetupDefaultLocalTranscoder(true, false));
                // The two calls differ only in their first argument; together they must send a
                // single PUT, for tc-local-ffmpeg, after a single GET of the transcoder list.
                Assert.True(valvira.SetupDefaultLocalTranscoder(false, false));

                // Served waits until the PUT is printed, but Count does not wait, so the counts
                // below are taken only after this.
                Assert.NotNull(server.Served("PUT /API/files/v1/storages/"));
                Assert.Equal(1, server.Count("PUT "));
                Assert.Equal(1, server.Count("PUT /API/files/v1/storages/" + new Config().GetStorageId() + "/transcoders/tc-local-ffmpeg 200"));
                Assert.Equal(1, server.Count("GET /API/files/v1/transcoders/"));
            }
        }
    }
}
