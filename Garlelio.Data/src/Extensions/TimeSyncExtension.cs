/*
 * Syncs TimeSyncSetupModel with the TimeSyncSetup schema in IDataCache, and handles numpad edits
 * of AreaID and LocationID. Map copies the cached schema's fields into model.Setup and then
 * realigns the selected time zone. MapSchema hands Setup back for sending.
 * RefreshActivePeriodStatus fills two display strings with the PC time and the collected receive
 * time.
 */
using System.Linq;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions
{
    public static class TimeSyncExtension
    {
        /// <summary>
        /// Copies the cached time sync settings into the model field by field, then picks the time
        /// zone item that matches the copied LocationID.
        /// </summary>
        public static void Map(this TimeSyncSetupModel model, IDataCache data)
        {
            var setupSchema = data.TimeSyncSetup;
            // With no cached schema, the model keeps all its current values.
            if (setupSchema == null)
                return;

            model.Setup.HasWebSync = setupSchema.HasWebSync;
            model.Setup.HasDST = setupSchema.HasDST;
            model.Setup.DisableSyncExtRtc = setupSchema.DisableSyncExtRtc;
            model.Setup.DisableSyncToolkit = setupSchema.DisableSyncToolkit;
            model.Setup.AreaID = setupSchema.AreaID;
            model.Setup.LocationID = setupSchema.LocationID;
            model.Setup.TzRule = setupSchema.TzRule;
            model.Setup.Server = setupSchema.Server;
            model.Setup.SetupVers = setupSchema.SetupVers;
            model.Setup.CollectRxTime = setupSchema.CollectRxTime;

            // If no time zone item has the new LocationID, the earlier selection is kept instead
            // of being cleared. When several items match, the first wins.
            var selectedTimeZone = model.TimeZoneItems.FirstOrDefault(x => x.LocationID == model.Setup.LocationID);
            model.SelectedTimeZone = selectedTimeZone ?? model.SelectedTimeZone;
        }

        public static Core.ToolkitBase.Data.Schema.TimeSyncSetupSchema MapSchema(this TimeSyncSetupModel model)
        {
            return model.Setup;
        }

        /// <summary>
        /// Only AreaID and LocationID are editable here. The cast to ushort drops any fraction, so
        /// 12.9 becomes 12.
        /// </summary>
        public static void SetTimeSyncValue(this TimeSyncSetupModel setup, NumPadListType type, double value)
        {
            switch (type)
            {
                case NumPadListType.TimeSyncAreaID:
                    setup.Setup.AreaID = (ushort)value;
                    break;
                case NumPadListType.TimeSyncLocationID:
                    setup.Setup.LocationID = (ushort)value;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Both IDs are read through an int and widened to double. Unsupported types return 0.
        /// </summary>
        public static double GetTimeSyncValueModel(this TimeSyncSetupModel setup, NumPadListType type)
        {
            int modelValue;
            switch (type)
            {
                case NumPadListType.TimeSyncAreaID:
                    modelValue = setup.Setup.AreaID;
                    break;
                case NumPadListType.TimeSyncLocationID:
                    modelValue = setup.Setup.LocationID;
                    break;
                default:
                    modelValue = 0;
                    break;
            }

            return modelValue;
        }

        /// <summary>
        /// Unlike Map, this reads data.TimeSyncSetup directly, so callers need it populated first.
        /// </summary>
        public static void RefreshActivePeriodStatus(this IDataCache data, TimeSyncSetupModel TimeSyncModel)
        {
            TimeSyncModel.LocalPcTime = $"{System.DateTime.Now:G}";
            // Both strings use the "G" format, the general date and time pattern of the current
            // culture, so they display in the same style.
            TimeSyncModel.RxTime = $"{data.TimeSyncSetup.CollectRxTime:G}";
        }
    }
}
