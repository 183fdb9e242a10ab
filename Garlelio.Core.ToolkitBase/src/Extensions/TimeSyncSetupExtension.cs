/*
 * Copies, compares and reports differences between time synchronisation setups held behind
 * ITimeSyncSetupSchema. EqualTo and WhatIsDifferent check the same properties in the same order.
 * Both leave out SetupVers, which Copy does carry. Strings go through AreEqual, so null and empty
 * match.
 */
using System;
using System.Text;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class TimeSyncSetupExtension
    {
        /// <summary>
        /// SetupVers is copied last, and it is the one field that neither EqualTo nor
        /// WhatIsDifferent looks at.
        /// </summary>
        public static void Copy(this ITimeSyncSetupSchema target, ITimeSyncSetupSchema source)
        {
            target.HasWebSync = source.HasWebSync;
            target.HasDST = source.HasDST;
            target.DisableSyncExtRtc = source.DisableSyncExtRtc;
            target.DisableSyncToolkit = source.DisableSyncToolkit;
            target.AreaID = source.AreaID;
            target.LocationID = source.LocationID;
            target.TzRule = source.TzRule;
            target.Server = source.Server;
            target.SetupVers = source.SetupVers;
        }
        public static bool EqualTo(this ITimeSyncSetupSchema target, ITimeSyncSetupSchema source)
        {
            bool result = true;
            if (target.HasWebSync != source.HasWebSync
                || target.HasDST != source.HasDST
                || target.DisableSyncExtRtc != source.DisableSyncExtRtc
                || target.DisableSyncToolkit != source.DisableSyncToolkit
                || target.AreaID != source.AreaID
                || target.LocationID != source.LocationID
                || !AreEqual(target.TzRule, source.TzRule)
                || !AreEqual(target.Server, source.Server))
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Same rule as the system setup comparer: null equals empty, and otherwise the match is
        /// ordinal and case-sensitive.
        /// </summary>
        static bool AreEqual(string a, string b)
        {
            if (string.IsNullOrEmpty(a))
            {
                return string.IsNullOrEmpty(b);
            }
            else
            {
                return a.Equals(b);
            }
        }
        /// <summary>
        /// Builds a comma-separated list of the differing property names, in declaration order.
        /// Example: if only HasDST and Server differ, each appends its name with ", ", giving
        /// "HasDST, Server, " before the trim and "HasDST, Server" after.
        /// </summary>
        public static string WhatIsDifferent(this ITimeSyncSetupSchema target, ITimeSyncSetupSchema source)
        {
            StringBuilder sb = new StringBuilder();
            if (source.HasWebSync != target.HasWebSync)
            {
                sb.Append("HasWebSync, ");
            }
            if (source.HasDST != target.HasDST)
            {
                sb.Append("HasDST, ");
            }
            if (source.DisableSyncExtRtc != target.DisableSyncExtRtc)
            {
                sb.Append("DisableSyncExtRtc, ");
            }
            if (source.DisableSyncToolkit != target.DisableSyncToolkit)
            {
                sb.Append("DisableSyncToolkit, ");
            }
            if (source.AreaID != target.AreaID)
            {
                sb.Append("AreaID, ");
            }
            if (source.LocationID != target.LocationID)
            {
                sb.Append("LocationID, ");
            }
            if (!AreEqual(source.TzRule, target.TzRule))
            {
                sb.Append("TzRule, ");
            }
            if (!AreEqual(source.Server, target.Server))
            {
                sb.Append("Server, ");
            }
            // Drops the trailing ", ". When nothing differs the builder is empty and the result is
            // an empty string, which matches EqualTo returning true.
            if(sb.Length>2)
            {
                sb.Length -= 2;
            }
            return sb.ToString();
        }
    }
}
