namespace Ixdalin.DialogManager.Api.Models
{
    /// <summary>
    /// A category of event types.
    /// </summary>
    public class EventCategory
    {
        public string Name { get; set; }
    }
}
