/*
 * Keeps two cell-group setup objects in step. Copy pushes each setup property from source into
 * target, EqualTo reports whether the two agree, and WhatIsDifferent names the properties that
 * disagree. All three work only through the ICellGroupSetupSchema interface, so they accept any
 * implementation and never create a new setup. EqualTo and WhatIsDifferent test the same
 * properties, so a false from EqualTo goes with a non-empty string from WhatIsDifferent. SetupVers
 * is the one property Copy moves that neither comparison reads.
 */
using System.Text;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    /// <summary>
    /// Static extension class, so each method is called on the target instance; for example,
    /// stored.Copy(edited) reads edited and overwrites stored.
    /// </summary>
    public static class CellGroupSetupSchemaExtension
    {
        /// <summary>
        /// Copies property by property through the target's setters and only reads source. Neither
        /// argument is checked for null, so a null target or source throws NullReferenceException
        /// at the first property access. Afterwards target.EqualTo(source) is true, provided each
        /// setter stores the value it is given.
        /// </summary>
        public static void Copy(this ICellGroupSetupSchema target, ICellGroupSetupSchema source)
        {
            target.BattTypeID = source.BattTypeID;

            // The node range bounds are copied as a pair and are not checked against each other
            // here. Whatever relation holds between them in source carries over unchanged to
            // target.
            target.FirstNodeID = source.FirstNodeID;
            target.LastNodeID = source.LastNodeID;

            target.NomCellVolt = source.NomCellVolt;
            target.LoCellVolt = source.LoCellVolt;
            target.HiCellVolt = source.HiCellVolt;

            target.LoIgnoreTemp = source.LoIgnoreTemp;
            target.BypassVoltLevel = source.BypassVoltLevel;
            target.BypassAmpLimit = source.BypassAmpLimit;
            target.BypassTempLimit = source.BypassTempLimit;

            target.LoCellTemp = source.LoCellTemp;
            target.HiCellTemp = source.HiCellTemp;
            target.LoIgnoreTemp = source.LoIgnoreTemp;

            target.RawSleepVolt = source.RawSleepVolt;

            target.AllowEntireRange = source.AllowEntireRange;
            target.EntireFirstNodeID = source.EntireFirstNodeID;
            target.EntireLastNodeID = source.EntireLastNodeID;

            target.DiffNomCellsInSeries = source.DiffNomCellsInSeries;
            target.NomCellsInSeries = source.NomCellsInSeries;
            target.PreloadInitRange = source.PreloadInitRange;
            target.ReducedBalTime = source.ReducedBalTime;

            // CellMonTypeID, BypassImpedance and BypassExtraAmpLimit are all written by or read in
            // CellMonSetupExtension.PresetCellMonTypeParameters. Copying them together keeps a
            // preset result consistent in the target.
            target.CellMonTypeID = source.CellMonTypeID;
            target.BypassImpedance = source.BypassImpedance;
            target.BypassExtraMode = source.BypassExtraMode;
            target.BypassExtraInterval = source.BypassExtraInterval;
            target.BypassLoVoltCutout = source.BypassLoVoltCutout;
            target.BypassShuntChargeLimit = source.BypassShuntChargeLimit;
            target.BypassShuntDischgLimit = source.BypassShuntDischgLimit;
            target.BypassShuntSocLo = source.BypassShuntSocLo;
            target.BypassCellVoltBanding = source.BypassCellVoltBanding;
            target.BypassCellVoltDiff = source.BypassCellVoltDiff;
            target.BypassStableInterval = source.BypassStableInterval;
            target.BypassExtraAmpLimit = source.BypassExtraAmpLimit;

            // SetupVers is copied so the target takes the source's version. EqualTo and
            // WhatIsDifferent ignore it, so it never changes what they report.
            target.SetupVers = source.SetupVers;
        }

        /// <summary>
        /// Returns true only when every compared property matches. The || chain stops at the first
        /// mismatch, so later getters are not called once a difference is found. Nothing is
        /// null-checked; a null argument throws on the first property read.
        /// </summary>
        public static bool EqualTo(this ICellGroupSetupSchema target, ICellGroupSetupSchema source)
        {
            // Starts true and is cleared only by the single condition below. The one return
            // statement therefore always reflects that whole chain.
            var equal = true;
            if ((target.BattTypeID != source.BattTypeID) ||
                (target.FirstNodeID != source.FirstNodeID) ||
                (target.LastNodeID != source.LastNodeID) ||
                (target.NomCellVolt != source.NomCellVolt) ||
                (target.LoCellVolt != source.LoCellVolt) ||
                (target.HiCellVolt != source.HiCellVolt) ||
                (target.BypassVoltLevel != source.BypassVoltLevel) ||
                (target.BypassAmpLimit != source.BypassAmpLimit) ||
                (target.BypassTempLimit != source.BypassTempLimit) ||
                (target.LoCellTemp != source.LoCellTemp) ||
                (target.HiCellTemp != source.HiCellTemp) ||
                (target.LoIgnoreTemp != source.LoIgnoreTemp) ||
                (target.RawSleepVolt != source.RawSleepVolt) ||
                (target.AllowEntireRange != source.AllowEntireRange) ||
                (target.EntireFirstNodeID != source.EntireFirstNodeID) ||
                (target.EntireLastNodeID != source.EntireLastNodeID) ||
                (target.DiffNomCellsInSeries != source.DiffNomCellsInSeries) ||
                (target.NomCellsInSeries != source.NomCellsInSeries) ||
                (target.PreloadInitRange != source.PreloadInitRange) ||
                (target.ReducedBalTime != source.ReducedBalTime) ||
                (target.CellMonTypeID != source.CellMonTypeID) ||
                (target.BypassImpedance != source.BypassImpedance) ||
                (target.BypassExtraMode != source.BypassExtraMode) ||
                (target.BypassExtraInterval != source.BypassExtraInterval) ||
                (target.BypassLoVoltCutout != source.BypassLoVoltCutout) ||
                (target.BypassShuntChargeLimit != source.BypassShuntChargeLimit) ||
                (target.BypassShuntDischgLimit != source.BypassShuntDischgLimit) ||
                (target.BypassShuntSocLo != source.BypassShuntSocLo) ||
                (target.BypassCellVoltBanding != source.BypassCellVoltBanding) ||
                (target.BypassCellVoltDiff != source.BypassCellVoltDiff) ||
                (target.BypassStableInterval != source.BypassStableInterval) ||
                (target.BypassExtraAmpLimit != source.BypassExtraAmpLimit))


            {
                equal = false;
            }

            return equal;
        }

        /// <summary>
        /// Builds the names of the differing properties in the fixed order of the checks below.
        /// Each name ends with a comma and no space, and the final comma is left on. For example,
        /// if only BattTypeID and HiCellVolt differ, the result is "BattTypeID,HiCellVolt,". When
        /// nothing differs the result is the empty string, which matches EqualTo returning true.
        /// Unlike the comms-channel version, no trailing separator is trimmed.
        /// </summary>
        public static string WhatIsDifferent(this ICellGroupSetupSchema target, ICellGroupSetupSchema source)
        {
            // One builder collects every label, so a report that lists all differing properties
            // costs a single final string allocation.
            StringBuilder result = new StringBuilder();
            if (source.BattTypeID != target.BattTypeID)
            {
                result.Append("BattTypeID,");
            }
            if (source.FirstNodeID != target.FirstNodeID)
            {
                result.Append("FirstNodeID,");
            }
            if (source.LastNodeID != target.LastNodeID)
            {
                result.Append("LastNodeID,");
            }
            if (source.NomCellVolt != target.NomCellVolt)
            {
                result.Append("NomCellVolt,");
            }
            if (source.LoCellVolt != target.LoCellVolt)
            {
                result.Append("LoCellVolt,");
            }
            if (source.HiCellVolt != target.HiCellVolt)
            {
                result.Append("HiCellVolt,");
            }
            if (source.BypassVoltLevel != target.BypassVoltLevel)
            {
                result.Append("BypassVoltLevel,");
            }
            if (source.BypassAmpLimit != target.BypassAmpLimit)
            {
                result.Append("BypassAmpLimit,");
            }
            if (source.BypassTempLimit != target.BypassTempLimit)
            {
                result.Append("BypassTempLimit,");
            }
            if (source.LoCellTemp != target.LoCellTemp)
            {
                result.Append("LoCellTemp,");
            }
            if (source.HiCellTemp != target.HiCellTemp)
            {
                result.Append("HiCellTemp,");
            }
            if (source.LoIgnoreTemp != target.LoIgnoreTemp)
            {
                result.Append("LoIgnoreTemp,");
            }
            if (source.RawSleepVolt != target.RawSleepVolt)
            {
                result.Append("RawSleepVolt,");
            }
            if (source.AllowEntireRange != target.AllowEntireRange)
            {
                result.Append("AllowEntireRange,");
            }
            if (source.EntireFirstNodeID != target.EntireFirstNodeID)
            {
                result.Append("EntireFirstNodeID,");
            }
            if (source.EntireLastNodeID != target.EntireLastNodeID)
            {
                result.Append("EntireLastNodeID,");
            }
            if (source.DiffNomCellsInSeries != target.DiffNomCellsInSeries)
            {
                result.Append("DiffNomCellsInSeries,");
            }
            if (source.NomCellsInSeries != target.NomCellsInSeries)
            {
                result.Append("NomCellsInSeries,");
            }
            if (source.PreloadInitRange != target.PreloadInitRange)
            {
                result.Append("PreloadInitRange,");
            }
            if (source.ReducedBalTime != target.ReducedBalTime)
            {
                result.Append("ReducedBalTime,");
            }
            if (source.CellMonTypeID != target.CellMonTypeID)
            {
                result.Append("CellMonTypeID,");
            }

            if (source.BypassImpedance != target.BypassImpedance)
            {
                result.Append("BypassImpedance,");
            }
            if (source.BypassExtraMode != target.BypassExtraMode)
            {
                result.Append("BypassExtraMode,");
            }
            if (source.BypassExtraInterval != target.BypassExtraInterval)
            {
                result.Append("BypassExtraInterval,");
            }
            if (source.BypassLoVoltCutout != target.BypassLoVoltCutout)
            {
                result.Append("BypassLoVoltCutout,");
            }
            if (source.BypassShuntChargeLimit != target.BypassShuntChargeLimit)
            {
                result.Append("BypassExtraShuntChargeLimit,");
            }
            if (source.BypassShuntDischgLimit != target.BypassShuntDischgLimit)
            {
                result.Append("BypassExtraShuntDischgLimit,");
            }
            if (source.BypassShuntSocLo != target.BypassShuntSocLo)
            {
                result.Append("BypassExtraShuntSocLo,");
            }
            if (source.BypassCellVoltBanding != target.BypassCellVoltBanding)
            {
                result.Append("BypassExtraCellVoltBanding,");
            }
            if (source.BypassCellVoltDiff != target.BypassCellVoltDiff)
            {
                result.Append("BypassExtraCellVoltDiff,");
            }
            if (source.BypassStableInterval != target.BypassStableInterval)
            {
                result.Append("BypassExtraStableInterval,");
            }
            if (source.BypassExtraAmpLimit != target.BypassExtraAmpLimit)
            {
                result.Append("BypassExtraAmpLimit,");
            }

            // Returns the accumulated text; an empty builder gives "".
            return result.ToString();
        }
    }
}
