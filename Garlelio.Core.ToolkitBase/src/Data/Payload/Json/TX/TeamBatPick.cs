/*
 * Selects one device serial number within a team, for a user, along with app and address details.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.Tx
{
    public class TeamBatPick
    {
        public string? UserID { get; set; }
        public uint TeamID { get; set; }
        public uint SerialNo { get; set; }
        public string? AppID { get; set; }
        public string? IPAdr { get; set; }
    }
}
