/*
 * Declares a settable scheduler setup: a master flag, a version number and a byte array of time
 * slots whose length the interface does not fix.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlSchedulerSetupSchema
    {
        bool MasterEnable { get; set; }
        ushort SetupVers { get; set; }
        byte[] TimeSlots { get; set; }
    }
}
