/*
 * Copies the four SoC limit status slots from one IControlSocLimitStatusSchema to another, three
 * values per slot: the on state and the low and high trigger flags. Each slot is copied in full
 * before the next, for twelve assignments in all, and there is no EqualTo.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlSocLimitStatusExtension
    {
        public static void Copy(this IControlSocLimitStatusSchema target, IControlSocLimitStatusSchema source)
        {
            target.IsOnState1 = source.IsOnState1;
            target.hasLoTriggered1 = source.hasLoTriggered1;
            target.hasHiTriggered1 = source.hasHiTriggered1;

            target.IsOnState2 = source.IsOnState2;
            target.hasLoTriggered2 = source.hasLoTriggered2;
            target.hasHiTriggered2 = source.hasHiTriggered2;

            target.IsOnState3 = source.IsOnState3;
            target.hasLoTriggered3 = source.hasLoTriggered3;
            target.hasHiTriggered3 = source.hasHiTriggered3;

            target.IsOnState4 = source.IsOnState4;
            target.hasLoTriggered4 = source.hasLoTriggered4;
            target.hasHiTriggered4 = source.hasHiTriggered4;
        }
    }
}
