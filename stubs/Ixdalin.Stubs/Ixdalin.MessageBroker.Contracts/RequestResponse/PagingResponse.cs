// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
namespace Ixdalin.MessageBroker.Contracts.RequestResponse
{
    /// <summary>
    /// Where the next page starts; null on the last page.
    /// </summary>
    public class PagingResponse
    {
        public string NextCursor { get; set; }
    }
}
