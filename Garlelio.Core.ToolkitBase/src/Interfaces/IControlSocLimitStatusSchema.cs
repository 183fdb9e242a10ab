/*
 * Declares twelve settable booleans in four numbered sets of three: IsOnStateN, hasLoTriggeredN
 * and hasHiTriggeredN, one set for each numbered group of IControlSocLimitSetupSchema. No logic is
 * declared, so the values come only from the code that writes them.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlSocLimitStatusSchema
    {
        bool IsOnState1 { get; set; }
        bool hasLoTriggered1 { get; set; }
        bool hasHiTriggered1 { get; set; }
        bool IsOnState2 { get; set; }
        bool hasLoTriggered2 { get; set; }
        bool hasHiTriggered2 { get; set; }
        bool IsOnState3 { get; set; }
        bool hasLoTriggered3 { get; set; }
        bool hasHiTriggered3 { get; set; }
        bool IsOnState4 { get; set; }
        bool hasLoTriggered4 { get; set; }
        bool hasHiTriggered4 { get; set; }

    }
}
