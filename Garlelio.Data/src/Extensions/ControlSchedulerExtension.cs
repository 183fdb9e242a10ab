/*
 * Translates between a weekly TimeSlots array and per-day tile sets that show each half hour as on
 * or off. TimeSlots holds one byte per hour, with the day's DayOfWeek value times 24 as its first
 * index. In each byte, the low four bits cover the first half hour and the high four bits the
 * second. LoadData decodes a buffer into one day's tiles, and the MergeCalendar methods write the
 * tiles back for the selected option. MapSchema merges all seven days before copying the setup
 * into a schema, and RefreshActivePeriodStatus reads the slot for the device's time.
 */
using System;
using System.Linq;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Models;
using Newtonsoft.Json.Linq;

namespace Garlelio.Data.Extensions;

public static class ControlSchedulerExtension
{
    /// <summary>
    /// Merging all days first makes TimeSlots match the current tile states for the selected option
    /// before the fields are copied.
    /// </summary>
    public static ControlSchedulerSetupSchema MapSchema(this ControlSchedulerSetupModel Model)
    {
        Model.MergeCalendarAll();
        return new ControlSchedulerSetupSchema
        {
            MasterEnable = Model.Setup.MasterEnable,
            TimeSlots = Model.Setup.TimeSlots,
            SetupVers = Model.Setup.SetupVers,
            CollectRxTime = Model.Setup.CollectRxTime,
            CollectRxTime2 = Model.Setup.CollectRxTime2
        };
    }

    /// <summary>
    /// The discard arm catches only values outside the seven defined days; they fall back to
    /// Monday.
    /// </summary>
    public static ControlSchedulerTileSetModel GetSetModel(this ControlSchedulerSetupModel Model, DayOfWeek day)
    {
        return day switch
        {
            DayOfWeek.Monday => Model.Monday,
            DayOfWeek.Tuesday => Model.Tuesday,
            DayOfWeek.Wednesday => Model.Wednesday,
            DayOfWeek.Thursday => Model.Thursday,
            DayOfWeek.Friday => Model.Friday,
            DayOfWeek.Saturday => Model.Saturday,
            DayOfWeek.Sunday => Model.Sunday,
            _ => Model.Monday
        };
    }

    public static void MergeCalendar(this ControlSchedulerSetupModel setup, ControlSchedulerTileSetModel tileSet)
    {
        setup.MergeCalendar(tileSet.CollectData(), tileSet.WeekDay);
    }

    public static void MergeCalendarAll(this ControlSchedulerSetupModel setup)
    {
        setup.MergeCalendar(setup.Sunday.CollectData(), setup.Sunday.WeekDay);
        setup.MergeCalendar(setup.Monday.CollectData(), setup.Monday.WeekDay);
        setup.MergeCalendar(setup.Tuesday.CollectData(), setup.Tuesday.WeekDay);
        setup.MergeCalendar(setup.Wednesday.CollectData(), setup.Wednesday.WeekDay);
        setup.MergeCalendar(setup.Thursday.CollectData(), setup.Thursday.WeekDay);
        setup.MergeCalendar(setup.Friday.CollectData(), setup.Friday.WeekDay);
        setup.MergeCalendar(setup.Saturday.CollectData(), setup.Saturday.WeekDay);
    }

    /// <summary>
    /// Writes 48 half-hour flags into the day's 24 bytes: dat[x] belongs to hour x / 2, and an odd
    /// x is that hour's second half. For Tuesday (2) and x = 15, the index is 48 + 7 = 55 and the
    /// high nibble is used. dat must hold at least 48 entries.
    /// </summary>
    public static void MergeCalendar(this ControlSchedulerSetupModel setup, bool[] dat, DayOfWeek dayOfWeek)
    {
        var base_offset = (int)dayOfWeek * 24;
        for (var x = 0; x < 48; x++)
        {
            var isHalf = x % 2 == 1;
            MergeEncodeInterval(setup, base_offset + x / 2, isHalf, dat[x]);
        }
    }

    /// <summary>
    /// The option's numeric value picks a bit in the low nibble, moved up four for the second half.
    /// Only that bit is set or cleared. For example, option 1 in a second half gives bit 5, flags
    /// 0x20, and clearing ANDs with 0xDF.
    /// </summary>
    private static void MergeEncodeInterval(this ControlSchedulerSetupModel setup, int offset, bool IsHalf,
        bool value)
    {
        var option = (int)setup.SelectedSchedulerOption;
        if (IsHalf) option += 4;
        var flags = (byte)(1 << option);
        if (value)
            setup.Setup.TimeSlots[offset] |= flags;
        else
            setup.Setup.TimeSlots[offset] &= (byte)~flags;
    }

    /// <summary>
    /// Reads the tiles in the order H00, M00, H01, M01 and so on, which matches the even/odd order
    /// MergeCalendar expects. An hour's H tile is its first half.
    /// </summary>
    public static bool[] CollectData(this ControlSchedulerTileSetModel tileSet)
    {
        var Items = new bool[48];
        var x = 0;
        for (var h = 0; h < 24; h++)
        {
            Items[x] = tileSet.GetState($"H{h:00}");
            x++;
            Items[x] = tileSet.GetState($"M{h:00}");
            x++;
        }

        return Items;
    }

    public static void LoadData(this ControlSchedulerTileSetModel tileSet, byte[] buffer,
        SchedulerOptionTypes option)
    {
        var Items = tileSet.DecodeDayData(buffer, option);
        tileSet.LoadData(Items);
    }

    /// <summary>
    /// A tile counts as on when UseCustomBackColor is false, so enabling a tile clears that flag. A
    /// name with no tile is skipped, and GetState reads a missing tile as off.
    /// </summary>
    private static void SetState(this ControlSchedulerTileSetModel tileSet, string name, bool IsEnabled)
    {
        var tile = tileSet.ControlSchedulerTiles.FirstOrDefault(x => x.TileName == name);
        if (tile != null) tile.UseCustomBackColor = !IsEnabled;
    }

    private static bool GetState(this ControlSchedulerTileSetModel tileSet, string name)
    {
        var tile = tileSet.ControlSchedulerTiles.FirstOrDefault(x => x.TileName == name);
        return tile != null && tile.UseCustomBackColor == false;
    }

    private static void LoadData(this ControlSchedulerTileSetModel tileSet, bool[] dataSet)
    {
        var x = 0;
        for (var h = 0; h < 24; h++)
        {
            tileSet.SetState($"H{h:00}", dataSet[x]);
            x++;
            tileSet.SetState($"M{h:00}", dataSet[x]);
            x++;
        }
    }

    private static bool[] DecodeDayData(this ControlSchedulerTileSetModel tileSet, byte[] buffer,
        SchedulerOptionTypes option)
    {
        var Items = new bool[48];
        // 168 is seven days of 24 hour bytes; the whole week is required even though only the tile
        // set's own day is read.
        if (buffer == null || buffer.Length < 168) throw new ArgumentException("Too short");

        var x = 0;
        var day_off = (int)tileSet.WeekDay * 24;
        for (var d = day_off; d < day_off + 24; d++)
        {
            Items[x] = DecodeTimeInterval(buffer[d], false, option);
            x++;
            Items[x] = DecodeTimeInterval(buffer[d], true, option);
            x++;
        }

        return Items;
    }

    private static bool DecodeTimeInterval(byte data, bool IsHalf, SchedulerOptionTypes option)
    {
        var opt = (int)option;
        if (IsHalf) opt += 4;
        var msk = (byte)(1 << opt);
        return (data & msk) != 0;
    }

    /// <summary>
    /// Copies the receive times and the local clock, with a missing CollectRxTime2 shown as
    /// DateTime.MinValue. With MasterEnable false, every flag is false.
    /// </summary>
    public static void RefreshActivePeriodStatus(this ControlSchedulerSetupModel schedulerModel,
        IDataCache data)
    {
        var schema = data.ControlSchedulerSetup;
        schedulerModel.StatusRxTime = schema.CollectRxTime2 ?? DateTime.MinValue;
        schedulerModel.SetupRxTime = schema.CollectRxTime;
        schedulerModel.LocalPcTime = $"{DateTime.Now:G}";
        if (data.ControlSchedulerSetup.MasterEnable == false)
        {
            schedulerModel.ActiveStatus = false;
            schedulerModel.ChgrPrimary = false;
            schedulerModel.ChgrAlt = false;
            schedulerModel.DischgrPrimary = false;
            schedulerModel.DischgrAlt = false;
        }
        else
        {
            var utime = (long)data.SystemStatus.DeviceTime.Subtract(TimeUtils.Jan1St1970).TotalSeconds;
            // (days + 4) % 7 maps day 0 to 4, so when the reference is 1 January 1970, a Thursday,
            // Sunday gives 0, and iweek runs from 1 to 7. For example, utime 0 gives iweek 5 and,
            // at hour 0, an iday of 96, Thursday's first byte.
            var iweek = ((utime / 86400 + 4) % 7) + 1;
            var ihour = utime % 86400 / 3600;
            var imin = utime / 60 % 60;
            var iday = ihour + (iweek - 1) * 24;
            // Minutes 31 to 59 read the high nibble, and minute 30 and earlier read the low one.
            // The shift below lets both halves test bits 0 to 3.
            var half = imin > 30;
            var entry = data.ControlSchedulerSetup.TimeSlots[iday];
            if (half) entry >>= 4;
            schedulerModel.ActiveStatus = schedulerModel.SelectedSchedulerOption switch
            {
                SchedulerOptionTypes.ChargePrimary => entry.ToBit(BitPosition.Zero),
                SchedulerOptionTypes.ChargeAlternative => entry.ToBit(BitPosition.One),
                SchedulerOptionTypes.DischargePrimary => entry.ToBit(BitPosition.Two),
                SchedulerOptionTypes.DischargeAlternative => entry.ToBit(BitPosition.Three),
                _ => false
            };
            schedulerModel.ChgrPrimary = entry.ToBit(BitPosition.Zero);
            schedulerModel.ChgrAlt = entry.ToBit(BitPosition.One);
            schedulerModel.DischgrPrimary = entry.ToBit(BitPosition.Two);
            schedulerModel.DischgrAlt = entry.ToBit(BitPosition.Three);
        }
    }

    /// <summary>
    /// Only the scheduler-option picker is handled. The description text is turned back into a
    /// SchedulerOptionTypes value, and then Map is called with the cache.
    /// </summary>
    public static void SetSchedulerValue(this ControlSchedulerSetupModel setup, PickerListType type, string value,
        IDataCache data)
    {
        if (string.IsNullOrEmpty(value)) return;
        if (type == PickerListType.SchedulerOption)
        {
            setup.SelectedSchedulerOption = EnumHelper.GetValueFromDescription<SchedulerOptionTypes>(value);
            setup.Map(data);
        }
    }
}
