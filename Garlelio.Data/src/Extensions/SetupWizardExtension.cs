/*
 * Lets the setup wizard's number-pad and picker editors write and read a SetupWizardModel by key.
 * The last node id, the cells in series and the nominal capacity are set by number. The battery
 * type, cell-monitor type, shunt type and CAN bus mode are set by picker.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions
{
    public static class SetupWizardExtension
    {
        public static void SetValue(this SetupWizardModel setup, NumPadListType type, decimal value)
        {
            switch (type)
            {
                // LastNodeID and NomCellsInSeries take a ushort, so an entry is cut toward zero
                // (16.5 becomes 16). Anything outside 0 to 65535 throws OverflowException from the
                // decimal conversion.
                case NumPadListType.LastCellId:
                    setup.LastNodeID = (ushort)value;
                    break;

                case NumPadListType.NomSeries:
                    setup.NomCellsInSeries = (ushort)value;
                    break;

                case NumPadListType.ShuntNomCapacity_mAh:
                    setup.NomCapacity_mAh = value;
                    break;

            }
        }

        public static void SetValue(this SetupWizardModel setup, PickerListType type, string value)
        {
            // A null or empty choice returns early and leaves all four enum fields as they were.
            // Picker kinds not listed below are ignored.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            switch (type)
            {
                case PickerListType.BattType:
                    setup.BattTypeID = EnumHelper.GetValueFromDescription<BattTypes>(value);
                    break;

                case PickerListType.CellMonType:
                    setup.CellMonTypeID = EnumHelper.GetValueFromDescription<CellMonTypes>(value);
                    break;

                case PickerListType.ShuntType:
                    setup.ShuntTypeID = EnumHelper.GetValueFromDescription<ShuntTypes>(value);
                    break;

                case PickerListType.CanbusMode:
                    setup.CanbusMode = EnumHelper.GetValueFromDescription<CanbusModes>(value);
                    break;
            }
        }

        public static double GetSetupModel(this SetupWizardModel setup, NumPadListType type)
        {
            switch (type)
            {
                case NumPadListType.LastCellId:
                    return setup.LastNodeID;

                case NumPadListType.NomSeries:
                    return setup.NomCellsInSeries;

                case NumPadListType.ShuntNomCapacity_mAh:
                    return (double)setup.NomCapacity_mAh;
            }

            // Keys other than the three handled above read as 0.
            return 0;
        }
    }
}
