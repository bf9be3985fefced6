namespace Ixdalin.DialogManager.Api.Tests
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http.Json;
    using System.Threading.Tasks;
    using Ixdalin.DialogManager.Api.Models.OssSo;
    using Xunit;

    /// <summary>
    /// Shares one running service with the other classes of the collection, which xUnit runs one at
    /// a time. Each test that adds uses its own credential holder id, so the others' counts stay
    /// fixed.
    /// </summary>
    [Collection(nameof(ServiceCollection))]
    public class CredentialHolderAuthorizationsTests
    {
        private const string Path = "api/CredentialHolderAuthorizations/";
        private static readonly Guid OfficeHours = Guid.Parse("9d3c2a10-0000-4000-8000-00000000a001");
        private static readonly Guid ServerRoom = Guid.Parse("9d3c2a10-0000-4000-8000-00000000a002");

        private readonly ServiceFixture _service;

        public CredentialHolderAuthorizationsTests(ServiceFixture service) => _service = service;

        [Fact]
        public async Task Read_ByCredentialHolderId_GivesItsAuthorizationsWithTheirInfos()
        {
            var found = await GetAsync("P-100");

            Assert.Equal(new[] { "P-100", "P-100" }, found.CredentialHolderAuthorizations.Select(x => x.CredentialHolderId));
            Assert.Equal(new[] { "Office hours", "Warehouse" }, found.AuthorizationInfos.Select(x => x.Name));
            // An empty key lists every entry: the two of P-100 and the one of P-101 make 3. The
            // check is >= because other tests add more.
            Assert.True((await GetAsync(string.Empty)).CredentialHolderAuthorizations.Count >= 3);
        }

        [Fact]
        public async Task Read_ById_GivesThatAuthorization()
        {
            // The same route also takes an authorization id; this one belongs to P-101.
            var found = await GetAsync("c0ffee00-0000-4000-8000-000000000003");

            Assert.Equal(("P-101", ServerRoom), (found.CredentialHolderAuthorizations.Single().CredentialHolderId, found.CredentialHolderAuthorizations.Single().AuthorizationId));
        }

        [Fact]
        public async Task Add_AnswersCreatedWithTheNewId()
        {
            var response = await _service.Operator.PostAsJsonAsync(Path, new CredentialHolderAuthorization { CredentialHolderId = "P-200", AuthorizationId = OfficeHours });
            var added = await response.Content.ReadFromJsonAsync<CredentialHolderAuthorization>();

            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            // Read back by the new id that the answer to the add carries.
            Assert.Equal(OfficeHours, (await GetAsync(added.Id.ToString())).CredentialHolderAuthorizations.Single().AuthorizationId);
        }

        [Fact]
        public async Task Update_ChangesTheAuthorizationOfTheId()
        {
            var added = await AddAsync("P-201", OfficeHours);

            var response = await _service.Operator.PutAsJsonAsync(Path + added.Id, new CredentialHolderAuthorization { CredentialHolderId = "P-201", AuthorizationId = ServerRoom });

            Assert.Equal(added.Id, (await response.Content.ReadFromJsonAsync<CredentialHolderAuthorization>()).Id);
            // Single: the update replaced the authorization rather than adding a second one.
            Assert.Equal(ServerRoom, (await GetAsync("P-201")).CredentialHolderAuthorizations.Single().AuthorizationId);
        }

        [Fact]
        public async Task Delete_ByIdRemovesOne_ByCredentialHolderIdRemovesTheRest()
        {
            var first = await AddAsync("P-202", OfficeHours);
            await AddAsync("P-202", ServerRoom);
            await AddAsync("P-202", ServerRoom);

            Assert.Equal(HttpStatusCode.NoContent, (await _service.Operator.DeleteAsync(Path + first.Id)).StatusCode);
            // Three added and one deleted by its id leaves 2.
            Assert.Equal(2, (await GetAsync("P-202")).CredentialHolderAuthorizations.Count);
            // A credential holder id in place of an id deletes all of that holder's
            // authorizations.
            Assert.Equal(HttpStatusCode.NoContent, (await _service.Operator.DeleteAsync(Path + "P-202")).StatusCode);
            Assert.Empty((await GetAsync("P-202")).CredentialHolderAuthorizations);
        }

        [Fact]
        public async Task NumberOfDoorsAndDoorGroups_CountsEachOnce()
        {
            var response = await _service.Operator.PostAsJsonAsync(Path + "GetNumberOfDoorsAndDoorGroups", new[] { OfficeHours, ServerRoom });
            var info = await response.Content.ReadFromJsonAsync<DoorsAndDoorGroupsForAuthorizationsInfo>();

            // Doors and groups that both authorizations open are expected once in these counts.
            Assert.Equal((3, 2), (info.NumberOfDoors, info.NumberOfDoorGroups));
        }

        private Task<CredentialHolderAuthorizationWithInfos> GetAsync(string key) =>
            _service.Operator.GetFromJsonAsync<CredentialHolderAuthorizationWithInfos>(Path + key);

        private async Task<CredentialHolderAuthorization> AddAsync(string credentialHolderId, Guid authorizationId)
        {
            // The status is not checked here; callers notice a refused add through their later
            // reads.
            var response = await _service.Operator.PostAsJsonAsync(Path, new CredentialHolderAuthorization { CredentialHolderId = credentialHolderId, AuthorizationId = authorizationId });

            return await response.Content.ReadFromJsonAsync<CredentialHolderAuthorization>();
        }
    }
}
