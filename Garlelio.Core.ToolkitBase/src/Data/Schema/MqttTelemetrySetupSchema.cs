/*
 * Holds the MQTT telemetry setup: broker connection and credentials, an optional fingerprint with
 * its CRC, a prefix string, several signed limit values and a set of boolean enable switches.
 * Every property writes through SchemaNotify.SetField, so notifications fire only on an actual
 * change. The class implements both IMqttTelemetrySetupSchema and ISetupSchema. Clear restores
 * values from a fresh instance before setting the receive times.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class MqttTelemetrySetupSchema : SchemaNotify, IMqttTelemetrySetupSchema, ISetupSchema
    {
        #region defined variables
        /// <summary>
        /// Public per-instance lock object. None of the setters here lock, so any synchronization
        /// is done by callers holding it.
        /// </summary>
        public readonly object thisLock = new object();
        public bool DisableRefresh { get; set; } = false;

        #region prop field variables
        private MqttSecureMethods _secureMethod;
        private string _server = string.Empty;
        private string _clientID = string.Empty;
        private string _user = string.Empty;
        private string _password = string.Empty;
        private string _prefix = string.Empty;
        private string _fingerprint = string.Empty;
        private ushort _port;
        private ushort _pwdCrc16;
        private ushort _fingerprintCrc16;
        /// <summary>
        /// Interval and Min/Max limits are signed 16-bit values from -32768 to 32767. Nothing here
        /// checks them or keeps a Min at or below its Max.
        /// </summary>
        private short _pollInterval;
        private short _statusMin;
        private short _statusMax;
        private short _cellNodeMin;
        private short _cellNodeMax;
        private short _cellNodeBypMax;
        /// <summary>
        /// On a newly constructed instance every one of these switches is false.
        /// </summary>
        private bool _useCredientials;
        private bool _usePassword;
        private bool _useFingerprint;
        private bool _enable_Master;
        private bool _sendUtcTime;
        private bool _enable_SysSetup;
        private bool _enable_Limit;
        private bool _enable_OpStatus;
        private bool _enable_Exp;
        private bool _enable_Shunt;
        private bool _enable_StatC;
        private bool _enable_StatB;
        private bool _enable_CellV;
        private bool _enable_CellT;
        private bool _enable_CellB;
        private ushort _setupVers;
        /// <summary>
        /// _collectRxTime is non-nullable and starts at DateTime.MinValue, while the identity and
        /// password times start as null.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;
        private DateTime? _identityRxTime;
        private DateTime? _passwordRxTime;
        /// <summary>
        /// This backing field is public. Writing to it directly bypasses SetField, so neither
        /// PropertyChanged nor the ReactiveUI callback fires. Only writes through SetupMax notify
        /// listeners.
        /// </summary>
        public short _setupMax;
        #endregion prop field variables
        #endregion defined variables
        /// <summary>
        /// Every setter in this class follows the same pattern: SetField stores the value, notifies
        /// only when it differs, and returns whether it did. The setters discard that result.
        /// </summary>
        public MqttSecureMethods SecureMethod
        {
            get { return _secureMethod; }
            set { SetField(ref _secureMethod, value); }
        }
        public ushort Port
        {
            get { return _port; }
            set { SetField(ref _port, value); }
        }
        public string Server
        {
            get { return _server; }
            set { SetField(ref _server, value); }
        }
        public string ClientID
        {
            get { return _clientID; }
            set { SetField(ref _clientID, value); }
        }
        public string User
        {
            get { return _user; }
            set { SetField(ref _user, value); }
        }
        /// <summary>
        /// Password and PwdCrc16 are independent properties. Setting the password does not update
        /// its CRC.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { SetField(ref _password, value); }
        }
        public ushort PwdCrc16
        {
            get { return _pwdCrc16; }
            set { SetField(ref _pwdCrc16, value); }
        }
        public string Prefix
        {
            get { return _prefix; }
            set { SetField(ref _prefix, value); }
        }
        /// <summary>
        /// Fingerprint and FingerprintCrc16 are stored separately. Changing one leaves the other as
        /// it was.
        /// </summary>
        public string Fingerprint
        {
            get { return _fingerprint; }
            set { SetField(ref _fingerprint, value); }
        }
        public ushort FingerprintCrc16
        {
            get { return _fingerprintCrc16; }
            set { SetField(ref _fingerprintCrc16, value); }
        }
        public short PollInterval
        {
            get { return _pollInterval; }
            set { SetField(ref _pollInterval, value); }
        }
        public short StatusMin
        {
            get { return _statusMin; }
            set { SetField(ref _statusMin, value); }
        }
        public short StatusMax
        {
            get { return _statusMax; }
            set { SetField(ref _statusMax, value); }
        }
        public short CellNodeMin
        {
            get { return _cellNodeMin; }
            set { SetField(ref _cellNodeMin, value); }
        }
        public short CellNodeMax
        {
            get { return _cellNodeMax; }
            set { SetField(ref _cellNodeMax, value); }
        }
        public short CellNodeBypMax
        {
            get { return _cellNodeBypMax; }
            set { SetField(ref _cellNodeBypMax, value); }
        }
        public bool UseCredientials
        {
            get { return _useCredientials; }
            set { SetField(ref _useCredientials, value); }
        }
        public bool UsePassword
        {
            get { return _usePassword; }
            set { SetField(ref _usePassword, value); }
        }
        public bool UseFingerprint
        {
            get { return _useFingerprint; }
            set { SetField(ref _useFingerprint, value); }
        }
        public bool Enable_Master
        {
            get { return _enable_Master; }
            set { SetField(ref _enable_Master, value); }
        }
        public bool SendUtcTime
        {
            get { return _sendUtcTime; }
            set { SetField(ref _sendUtcTime, value); }
        }
        public bool Enable_SysSetup
        {
            get { return _enable_SysSetup; }
            set { SetField(ref _enable_SysSetup, value); }
        }
        public bool Enable_Limit
        {
            get { return _enable_Limit; }
            set { SetField(ref _enable_Limit, value); }
        }
        public bool Enable_OpStatus
        {
            get { return _enable_OpStatus; }
            set { SetField(ref _enable_OpStatus, value); }
        }
        public bool Enable_Exp
        {
            get { return _enable_Exp; }
            set { SetField(ref _enable_Exp, value); }
        }
        public bool Enable_Shunt
        {
            get { return _enable_Shunt; }
            set { SetField(ref _enable_Shunt, value); }
        }
        public bool Enable_StatC
        {
            get { return _enable_StatC; }
            set { SetField(ref _enable_StatC, value); }
        }
        public bool Enable_StatB
        {
            get { return _enable_StatB; }
            set { SetField(ref _enable_StatB, value); }
        }
        public bool Enable_CellV
        {
            get { return _enable_CellV; }
            set { SetField(ref _enable_CellV, value); }
        }
        public bool Enable_CellT
        {
            get { return _enable_CellT; }
            set { SetField(ref _enable_CellT, value); }
        }
        public bool Enable_CellB
        {
            get { return _enable_CellB; }
            set { SetField(ref _enable_CellB, value); }
        }
        public ushort SetupVers
        {
            get { return _setupVers; }
            set { SetField(ref _setupVers, value); }
        }
        /// <summary>
        /// Because this time is non-nullable, "not yet received" can only be shown as
        /// DateTime.MinValue, never as null.
        /// </summary>
        public DateTime CollectRxTime
        {
            get { return _collectRxTime; }
            set { SetField(ref _collectRxTime, value); }
        }
        public DateTime? IdentityRxTime
        {
            get { return _identityRxTime; }
            set { SetField(ref _identityRxTime, value); }
        }
        public DateTime? PasswordRxTime
        {
            get { return _passwordRxTime; }
            set { SetField(ref _passwordRxTime, value); }
        }
        /// <summary>
        /// Routes through SetField like the other properties, so writes here notify, unlike direct
        /// writes to the public backing field.
        /// </summary>
        public short SetupMax
        {
            get { return _setupMax; }
            set { SetField(ref _setupMax, value); }
        }
        /// <summary>
        /// Copies from a newly constructed instance via the Copy extension, then sets the times.
        /// CollectRxTime already holds MinValue on a fresh instance. IdentityRxTime and
        /// PasswordRxTime, however, become non-null MinValue instead of null. Each assignment
        /// raises notifications only if the value changes.
        /// </summary>
        public void Clear()
        {
            MqttTelemetrySetupSchema source = new MqttTelemetrySetupSchema();
            this.Copy(source);
            CollectRxTime = DateTime.MinValue;
            IdentityRxTime = DateTime.MinValue;
            PasswordRxTime = DateTime.MinValue;
        }
    }
}
