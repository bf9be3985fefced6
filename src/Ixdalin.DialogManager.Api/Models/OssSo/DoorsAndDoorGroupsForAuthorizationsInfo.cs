namespace Ixdalin.DialogManager.Api.Models.OssSo
{
    /// <summary>
    /// How many doors and door groups a set of authorizations opens.
    /// </summary>
    public class DoorsAndDoorGroupsForAuthorizationsInfo
    {
        public int NumberOfDoors { get; set; }

        public int NumberOfDoorGroups { get; set; }
    }
}
