using System;
using System.Collections.Generic;

namespace Ixdalin.DialogManager.Api.Models
{
    /// <summary>
    /// An event of the access management system, named by its event type.
    /// </summary>
    public record Event(
        Guid Id,
        DateTimeOffset CreationTime,
        DateTimeOffset LogTime,
        string EventType,
        string WorkstationName,
        string Text,
        string PersonFirstName,
        string PersonLastName,
        string PersonNo,
        string CredentialNo,
        string DeviceId,
        string DeviceName,
        string AreaId,
        string AreaName,
        string DeviceGroup,
        string DomainId,
        IDictionary<string, string> Properties);
}
