/*
 * Contract for one time-zone location record, which lets TimeZoneLocationGenericItem.Copy move all
 * six values between any two implementations.
 */
namespace Garlelio.Core.ToolkitBase.Data.Agent
{
    public interface ITimeZoneLocationGeneric
    {
        ushort LocationID { get; set; }
        ushort AreaID { get; set; }
        string LocationName { get; set; }
        bool AlternateDST { get; set; }
        string StandardRule { get; set; }
        string DaylightRule { get; set; }
    }
}
