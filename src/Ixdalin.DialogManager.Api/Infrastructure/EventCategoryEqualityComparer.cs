using System;
using System.Collections.Generic;
using Ixdalin.DialogManager.Api.Models;

namespace Ixdalin.DialogManager.Api.Infrastructure
{
    /// <summary>
    /// Takes two event categories of the same name as the same.
    /// </summary>
    internal class EventCategoryEqualityComparer : IEqualityComparer<EventCategory>
    {
        public bool Equals(EventCategory x, EventCategory y) => string.Equals(x?.Name, y?.Name, StringComparison.Ordinal);

        public int GetHashCode(EventCategory obj) => obj?.Name?.GetHashCode(StringComparison.Ordinal) ?? 0;
    }
}
