// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// Asks for one page: the items after the cursor, at most limit of them.
    /// </summary>
    public class PagingRequest
    {
        public PagingRequest(string cursor, int limit)
        {
            Cursor = cursor;
            Limit = limit;
        }

        public string Cursor { get; }

        public int Limit { get; }
    }
}
