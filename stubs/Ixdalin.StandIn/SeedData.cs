// Stand-in for the access management services: their data, loaded from seed.json and kept in memory.
namespace Ixdalin.StandIn
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text.Json;
    using Ixdalin.MessageBroker.Contracts.Payloads;

    /// <summary>
    /// The data that the stand-in's services answer from; lock it while reading or changing it.
    /// </summary>
    public class SeedData
    {
        public List<EventType> EventTypes { get; set; } = new();

        public List<AmsEvent> Events { get; set; } = new();

        public List<SiteInfo> Sites { get; set; } = new();

        public List<SeedAuthorization> Authorizations { get; set; } = new();

        public List<CredentialHolderAuthorization> CredentialHolderAuthorizations { get; set; } = new();

        public List<RpsApiAccount> RpsApiAccounts { get; set; } = new();

        public Dictionary<string, string> KeyValues { get; set; } = new();

        public static SeedData Load(string path) => JsonSerializer.Deserialize<SeedData>(File.ReadAllText(path));
    }
}
