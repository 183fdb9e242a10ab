/*
 * Describes a discovered system by its numeric SystemID, plus codes, names, a hub ID, hardware and
 * firmware versions, build and batch numbers, a serial number, an IP address string and text forms
 * of the versions, all stored through SetField. Identity rests on SystemID alone: Equals and
 * CompareTo look at nothing else. So two instances with SystemID 12 but different names count as
 * equal and sort together.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class DiscoSystemSchema : SchemaNotify, IComparable<DiscoSystemSchema>
    {
        #region Fields

        public readonly object thisLock = new object();

        private ushort _systemID;
        /// <summary>
        /// String fields start as string.Empty rather than null, so a new instance can be read
        /// without null checks until a setter stores null.
        /// </summary>
        private string _sysCode = string.Empty;
        private string _sysName = string.Empty;
        private string _assetCode = string.Empty;
        private ushort _hubID;
        private ushort _hardwareVers;
        private uint _serialNo;
        private ushort _firmwareVers;
        private ushort _buildNo;
        private ushort _hwBatchNo;
        private string _ipAddress = string.Empty;
        private string _hwVersText = string.Empty;
        private string _hwBatchText = string.Empty;
        private string _fwVersText = string.Empty;
        private string _fwBuildText = string.Empty;

        #endregion

        #region Properties

        public ushort SystemID {
            get => _systemID;
            set => SetField(ref _systemID, value);
        }

        public string SysCode {
            get => _sysCode;
            set => SetField(ref _sysCode, value);
        }

        public string SysName {
            get => _sysName;
            set => SetField(ref _sysName, value);
        }

        public string AssetCode {
            get => _assetCode;
            set => SetField(ref _assetCode, value);
        }

        public ushort HubID {
            get => _hubID;
            set => SetField(ref _hubID, value);
        }

        public ushort HardwareVers {
            get => _hardwareVers;
            set => SetField(ref _hardwareVers, value);
        }

        public uint SerialNo {
            get => _serialNo;
            set => SetField(ref _serialNo, value);
        }

        public ushort FirmwareVers {
            get => _firmwareVers;
            set => SetField(ref _firmwareVers, value);
        }

        public ushort BuildNo {
            get => _buildNo;
            set => SetField(ref _buildNo, value);
        }

        public ushort HwBatchNo {
            get => _hwBatchNo;
            set => SetField(ref _hwBatchNo, value);
        }

        public string IpAddress {
            get => _ipAddress;
            set => SetField(ref _ipAddress, value);
        }

        public string HwVersText {
            get => _hwVersText;
            set => SetField(ref _hwVersText, value);
        }

        public string HwBatchText {
            get => _hwBatchText;
            set => SetField(ref _hwBatchText, value);
        }

        public string FwVersText {
            get => _fwVersText;
            set => SetField(ref _fwVersText, value);
        }

        public string FwBuildText {
            get => _fwBuildText;
            set => SetField(ref _fwBuildText, value);
        }
        #endregion

        #region Reception Parameters

        private DateTime _collectRxTime = DateTime.MinValue;

        public DateTime CollectRxTime {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }
        #endregion

        #region Functions
        public override bool Equals(object obj)
        {
            // True only for another DiscoSystemSchema, including a subclass, with the same
            // SystemID; the is check is also false for null.
            return obj != null && obj is DiscoSystemSchema && ((DiscoSystemSchema)obj).SystemID == SystemID;
        }

        public override int GetHashCode()
        {
            // Returns the same constant for every instance, which stays consistent with Equals for
            // any SystemID; hash sets and dictionaries then put all instances in one bucket and
            // decide membership by Equals alone.
            return int.MinValue;
        }

        public int CompareTo(DiscoSystemSchema p)
        {
            // Sorts ascending by SystemID, so comparing 5 against 9 gives a negative result;
            // passing null throws NullReferenceException because p.SystemID is read directly.
            return SystemID.CompareTo(p.SystemID);
        }
        #endregion
    }
}
