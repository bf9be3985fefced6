using System.Collections.Generic;

namespace Ixdalin.DialogManager.Api.Models
{
    /// <summary>
    /// An event type of a domain, with its categories.
    /// </summary>
    public class EventType
    {
        public string Id { get; set; }

        public string DomainId { get; set; }

        public string Name { get; set; }

        public List<EventCategory> EventCategories { get; set; } = new List<EventCategory>();
    }
}
