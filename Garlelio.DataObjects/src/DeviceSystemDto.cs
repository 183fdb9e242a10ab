/*
 * Holds a device's whole system record in one DeviceSystems row and exposes it through both a
 * setup and a status interface. It covers identity and version numbers, permission and display
 * switches, supply voltage and ambient temperature, clock times, operating and authentication
 * state, per-area setup version counters, difference counters, USB, Wi-Fi and MQTT link counters,
 * watchdog ticks, session record counts and an operation trace. Each Map overload hands this row
 * to one interface view.
 */
using System;
using Garlelio.Common.Extensions;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("DeviceSystems")]
    public class DeviceSystemDto : DataObjectBase,
        IDeviceSystemSetupDto,
        IDeviceSystemStatusDto
    {
        /// <summary>
        /// PrimaryKey only on this override; AutoIncrement is not repeated.
        /// </summary>
        [PrimaryKey]
        public override int Id { set; get; }

        public UInt16 PresetID { set; get; }

        public UInt16 SystemID { set; get; }

        public string SysCode { set; get; }

        public string SysName { set; get; }

        public string AssetCode { set; get; }

        public UInt16 HubID { set; get; }

        public UInt16 HardwareVers { set; get; }

        public UInt32 SerialNo { set; get; }

        public UInt16 FirmwareVers { set; get; }

        public UInt16 BuildNo { set; get; }

        public UInt16 HwBatchNo { set; get; }

        public bool AllowTechAuthUsb { set; get; }

        public bool AllowTechAuthWifi { set; get; }

        public bool AllowTechAuthMqtt { set; get; }

        public bool AllowProgUpdateWifi { set; get; }

        public bool AllowProgUpdateMqtt { set; get; }

        public bool AllowQuickSession { set; get; }

        /// <summary>
        /// QuickSessionInterval is UInt32, so it cannot be negative.
        /// </summary>
        public UInt32 QuickSessionInterval { set; get; }

        public bool ShowScheduler { set; get; }

        public bool ShowStripCycle { set; get; }

        public bool ShowMqtt { set; get; }

        public decimal SupplyVolt { set; get; }

        public sbyte AmbientTemp { set; get; }

        /// <summary>
        /// DeviceTime and StartupTime are non-nullable DateTime, so an unset value is
        /// DateTime.MinValue rather than NULL.
        /// </summary>
        public DateTime DeviceTime { set; get; }

        public DateTime StartupTime { set; get; }

        public bool ProcessControl { set; get; }

        public bool IsInitialStartup { set; get; }

        public bool IgnoreWhenCellsOverdue { set; get; }

        public bool IgnoreWhenShuntsOverdue { set; get; }

        public bool MonitoringEnabled { set; get; }

        public SysOpStates OpState { set; get; }

        public SysAuthModes AuthMode { set; get; }

        public UInt16 AuthToken { set; get; }

        public UInt16 AuthRejectTicks { set; get; }

        public UInt32 TechAuthKey { set; get; }

        public bool MqttIsActiveBroadcast { set; get; }

        /// <summary>
        /// One UInt16 version per setup area, from Global through Lifetime, each stored in its own
        /// column.
        /// </summary>
        public UInt16 SetupVersGlobal { set; get; }
        public UInt16 SetupVersSystem { set; get; }
        public UInt16 SetupVersCellGroup { set; get; }
        public UInt16 SetupVersShunt { set; get; }
        public UInt16 SetupVersExpansion { set; get; }
        public UInt16 SetupVersCommsCh { set; get; }
        public UInt16 SetupVersCritical { set; get; }
        public UInt16 SetupVersCharge { set; get; }
        public UInt16 SetupVersDischarge { set; get; }
        public UInt16 SetupVersThermal { set; get; }
        public UInt16 SetupVersRemote { set; get; }
        public UInt16 SetupVersScheduler { set; get; }
        public UInt16 SetupVersSocLimit { set; get; }
        public UInt16 SetupVersLifetime { set; get; }

        /// <summary>
        /// Difference tick counters for parameters, bypass, temperature, voltage and logic, each a
        /// UInt16.
        /// </summary>
        public UInt16 DiffParamTicks { set; get; }
        public UInt16 DiffBypassTicks { set; get; }
        public UInt16 DiffTempTicks { set; get; }
        public UInt16 DiffVoltTicks { set; get; }
        public UInt16 DiffLogicTicks { set; get; }

        public UInt16 UsbRxCmdTicks { set; get; }

        public UInt16 UsbRxUnknownTicks { set; get; }

        public UInt16 UsbRxErrorTicks { set; get; }

        public UInt16 UsbTxCmdTicks { set; get; }

        public WifiOpStates WifiState { set; get; }

        public UInt16 WifiRxCmdTicks { set; get; }

        public UInt16 WifiRxUnknownTicks { set; get; }

        public UInt16 WifiRxErrorTicks { set; get; }

        public UInt16 WifiTxCmdTicks { set; get; }

        /// <summary>
        /// WifiRssi is sbyte, so it holds -128 to 127.
        /// </summary>
        public sbyte WifiRssi { set; get; }

        public UInt16 WifiStatus { set; get; }

        /// <summary>
        /// The network identity and credential fields are strings; null is stored as NULL.
        /// </summary>
        public string WifiMacAddr { set; get; }

        public string WifiLocalip { set; get; }

        public string WifiSSID { set; get; }

        public string WifiPassPhrase { set; get; }

        /// <summary>
        /// MqttState is a plain UInt16, unlike WifiState, which uses the WifiOpStates enum.
        /// </summary>
        public UInt16 MqttState { set; get; }

        public UInt16 MqttRxCmdTicks { set; get; }

        public UInt16 MqttRxUnknownTicks { set; get; }

        public UInt16 MqttRxErrorTicks { set; get; }

        public UInt16 MqttTxCmdTicks { set; get; }

        /// <summary>
        /// Three watchdog tick counters, one for each period named in the property names.
        /// </summary>
        public UInt16 Watchdog05SecTicks { set; get; }

        public UInt16 Watchdog10SecTicks { set; get; }

        public UInt16 Watchdog30SecTicks { set; get; }

        /// <summary>
        /// QuickSessRecentTime and OpTraceTime are non-nullable, so they default to
        /// DateTime.MinValue when unset.
        /// </summary>
        public DateTime QuickSessRecentTime { set; get; }

        /// <summary>
        /// The quick and daily sessions each have a record count paired with a maximum, all as
        /// UInt16.
        /// </summary>
        public UInt16 QuickSessNumOfRecords { set; get; }

        public UInt16 QuickSessMaxNumOfRecords { set; get; }

        public UInt16 DailySessNumOfRecords { set; get; }

        public UInt16 DailySessMaxNumOfRecords { set; get; }

        public string OpTraceText { set; get; }

        public DateTime OpTraceTime { set; get; }


        /// <summary>
        /// Setup view: passes this row to that value's Map.
        /// </summary>
        public void Map(IDeviceSystemSetupDto dto)
        {
            dto.Map(this);
        }

        /// <summary>
        /// Status view: the same delegation over the same row.
        /// </summary>
        public void Map(IDeviceSystemStatusDto dto)
        {
            dto.Map(this);
        }

    }
}
