/*
 * Holds the MQTT timing setup as two parallel groups of values, one prefixed Active_ and one
 * prefixed Bkgnd_. Each group has a flag byte, status and slow limits, cell-node limits and a
 * session value. Shared fields hold the setup range, device flags, license reference and version.
 * Every setter routes through SchemaNotify.SetField, so listeners hear only real changes.
 * CollectRxTime is the only timestamp, and Clear resets everything from a fresh instance.
 */
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class MqttTimingSetupSchema : SchemaNotify, IMqttTimingSetupSchema, ISetupSchema
    {
        #region defined variables
        /// <summary>
        /// Public per-instance lock object. The setters take no lock, so callers hold it if they
        /// need exclusion.
        /// </summary>
        public readonly object thisLock = new object();
        public bool DisableRefresh { get; set; } = false;

        #region prop field variables
        private ushort _licenseRef;
        private short _setupMin;
        private short _setupMax;
        /// <summary>
        /// Flag fields are single bytes from 0 to 255, stored exactly as given. No bit layout is
        /// interpreted here.
        /// </summary>
        private byte _deviceFlags;
        /// <summary>
        /// The Active_ and Bkgnd_ fields mirror each other one for one. A change to one group
        /// leaves the other untouched.
        /// </summary>
        private byte _active_FlagA;
        private short _active_StatusMin;
        private short _active_StatusMax;
        private short _active_SlowMax;
        private short _active_CellNodeMin;
        private short _active_CellNodeMax;
        private short _active_CellNodeBypMax;
        private short _active_SessionNom;
        private byte _bkgnd_FlagA;
        private short _bkgnd_StatusMin;
        private short _bkgnd_StatusMax;
        private short _bkgnd_SlowMax;
        private short _bkgnd_CellNodeMin;
        private short _bkgnd_CellNodeMax;
        private short _bkgnd_CellNodeBypMax;
        private short _bkgnd_SessionNom;
        private ushort _setupVers;
        /// <summary>
        /// Starts at DateTime.MinValue, the same value default(DateTime) would give.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;
        #endregion prop field variables
        #endregion defined variables
        public ushort LicenseRef
        {
            get { return _licenseRef; }
            set { SetField(ref _licenseRef, value); }
        }
        /// <summary>
        /// SetupMin and SetupMax are independent shorts. Nothing here keeps SetupMin at or below
        /// SetupMax.
        /// </summary>
        public short SetupMin
        {
            get { return _setupMin; }
            set { SetField(ref _setupMin, value); }
        }
        public short SetupMax
        {
            get { return _setupMax; }
            set { SetField(ref _setupMax, value); }
        }
        public byte DeviceFlags
        {
            get { return _deviceFlags; }
            set { SetField(ref _deviceFlags, value); }
        }
        public byte Active_FlagA
        {
            get { return _active_FlagA; }
            set { SetField(ref _active_FlagA, value); }
        }
        /// <summary>
        /// Status limits are signed 16-bit values from -32768 to 32767 and are not range-checked on
        /// assignment.
        /// </summary>
        public short Active_StatusMin
        {
            get { return _active_StatusMin; }
            set { SetField(ref _active_StatusMin, value); }
        }
        public short Active_StatusMax
        {
            get { return _active_StatusMax; }
            set { SetField(ref _active_StatusMax, value); }
        }
        public short Active_SlowMax
        {
            get { return _active_SlowMax; }
            set { SetField(ref _active_SlowMax, value); }
        }
        public short Active_CellNodeMin
        {
            get { return _active_CellNodeMin; }
            set { SetField(ref _active_CellNodeMin, value); }
        }
        public short Active_CellNodeMax
        {
            get { return _active_CellNodeMax; }
            set { SetField(ref _active_CellNodeMax, value); }
        }
        public short Active_CellNodeBypMax
        {
            get { return _active_CellNodeBypMax; }
            set { SetField(ref _active_CellNodeBypMax, value); }
        }
        /// <summary>
        /// Active_SessionNom and Bkgnd_SessionNom are the only per-group values without a Min/Max
        /// partner.
        /// </summary>
        public short Active_SessionNom
        {
            get { return _active_SessionNom; }
            set { SetField(ref _active_SessionNom, value); }
        }
        public byte Bkgnd_FlagA
        {
            get { return _bkgnd_FlagA; }
            set { SetField(ref _bkgnd_FlagA, value); }
        }
        public short Bkgnd_StatusMin
        {
            get { return _bkgnd_StatusMin; }
            set { SetField(ref _bkgnd_StatusMin, value); }
        }
        public short Bkgnd_StatusMax
        {
            get { return _bkgnd_StatusMax; }
            set { SetField(ref _bkgnd_StatusMax, value); }
        }
        public short Bkgnd_SlowMax
        {
            get { return _bkgnd_SlowMax; }
            set { SetField(ref _bkgnd_SlowMax, value); }
        }
        public short Bkgnd_CellNodeMin
        {
            get { return _bkgnd_CellNodeMin; }
            set { SetField(ref _bkgnd_CellNodeMin, value); }
        }
        public short Bkgnd_CellNodeMax
        {
            get { return _bkgnd_CellNodeMax; }
            set { SetField(ref _bkgnd_CellNodeMax, value); }
        }
        public short Bkgnd_CellNodeBypMax
        {
            get { return _bkgnd_CellNodeBypMax; }
            set { SetField(ref _bkgnd_CellNodeBypMax, value); }
        }
        public short Bkgnd_SessionNom
        {
            get { return _bkgnd_SessionNom; }
            set { SetField(ref _bkgnd_SessionNom, value); }
        }
        public ushort SetupVers
        {
            get { return _setupVers; }
            set { SetField(ref _setupVers, value); }
        }
        public DateTime CollectRxTime
        {
            get { return _collectRxTime; }
            set { SetField(ref _collectRxTime, value); }
        }
        /// <summary>
        /// Passes a freshly constructed instance to the Copy extension and then assigns
        /// CollectRxTime. A fresh instance already holds DateTime.MinValue there, so this
        /// assignment raises a notification only if Copy left a different value.
        /// </summary>
        public void Clear()
        {
            MqttTimingSetupSchema source = new MqttTimingSetupSchema();
            this.Copy(source);
            CollectRxTime = DateTime.MinValue;
        }
    }
}
