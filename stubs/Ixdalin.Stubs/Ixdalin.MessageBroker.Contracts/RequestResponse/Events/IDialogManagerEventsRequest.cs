// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System;
using System.Collections.Generic;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Events
{
    public interface IDialogManagerEventsRequest
    {
        List<string> EventTypeIds { get; }

        PagingRequest PagingRequest { get; }

        UserContext UserContext { get; }

        string DivisionId { get; }

        DateTimeOffset? FromDateTime { get; }

        DateTimeOffset? UntilDateTime { get; }

        string Firstname { get; }

        string Lastname { get; }

        string PersonNo { get; }

        string CardNo { get; }

        string UserName { get; }

        string DeviceName { get; }

        string AreaName { get; }

        bool TimeSlotMode { get; }
    }
}
