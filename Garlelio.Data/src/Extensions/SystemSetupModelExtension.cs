/*
 * Maps the SystemId, HubId and QuickLogInterval numpad types to fields of SystemSetupModel. The
 * getter widens each stored field to double for display. The setter converts the entered decimal
 * back to the field's integer type.
 */
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions
{
    public static class SystemSetupModelExtension
    {
        public static double GetSetupModel(this SystemSetupModel setup, NumPadListType type)
        {
            double modelValue;
            switch (type)
            {
                case NumPadListType.SystemId:
                    modelValue = setup.SystemID;
                    break;
                case NumPadListType.HubId:
                    modelValue = setup.HubID;
                    break;
                case NumPadListType.QuickLogInterval:
                    modelValue = setup.QuickSessionInterval;
                    break;
                default:
                    modelValue = 0D;
                    break;
            }

            return modelValue;
        }

        /// <summary>
        /// Other types are ignored. Casting from decimal drops any fraction (12.7 becomes 12) and
        /// throws OverflowException when the value falls outside the target type, such as 70000 for
        /// a ushort or -1 for a uint.
        /// </summary>
        public static void SetValue(this SystemSetupModel setup, NumPadListType type, decimal value)
        {
            switch (type)
            {
                case NumPadListType.SystemId:
                    setup.SystemID = (ushort)value;
                    break;
                case NumPadListType.HubId:
                    setup.HubID = (ushort)value;
                    break;
                case NumPadListType.QuickLogInterval:
                    setup.QuickSessionInterval = (uint)value;
                    break;
                default:
                    break;
            }
        }
    }
}
