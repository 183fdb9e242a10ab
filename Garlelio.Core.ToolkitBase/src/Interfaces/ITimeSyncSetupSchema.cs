namespace Garlelio.Core.ToolkitBase.Interfaces
{

    public interface ITimeSyncSetupSchema
    {
        ushort SetupVers { get; set; }

        /// <summary>
        /// Allow webserver to supply the date & time
        /// </summary>
        bool HasWebSync { get; set; }

        /// <summary>
        /// oper rule : TrueDst, FalseStd
        /// </summary>
        bool HasDST { get; set; }

        /// <summary>
        /// Stop remote & onboard external RTC sync, Manual date only
        /// </summary>
        bool DisableSyncExtRtc { get; set; }

        /// <summary>
        /// Stop toolkit time sync
        /// </summary>
		bool DisableSyncToolkit { get; set; }

        /// <summary>
        /// third party components, must be pre-validated
        /// </summary>
        ushort AreaID { get; set; }

        /// <summary>
        /// third party components, must be pre-validated
        /// </summary>
        ushort LocationID { get; set; }

        /// <summary>
        /// TzRule and Server hold the time zone rule text and the time server name used with
        /// HasWebSync.
        /// </summary>
        string TzRule { get; set; }

        string Server { get; set; }
    }
}
