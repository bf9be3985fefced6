using System.Collections.Generic;

namespace Ixdalin.DialogManager.Api.Models
{
    /// <summary>
    /// One page of events, and the cursor of the next page (null on the last).
    /// </summary>
    public record EventQueryResponse(IReadOnlyList<Event> Events, string NextCursor);
}
