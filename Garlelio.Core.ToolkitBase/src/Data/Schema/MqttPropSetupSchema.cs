/*
 * Holds one MQTT connection setup record with credentials, a cloud key, CRC values and separate
 * receive times for its general, identity, password and cloud-key parts. Every property writes
 * through SchemaNotify.SetField, so PropertyChanged and the ReactiveUI callback fire only when a
 * value actually changes. Clear resets the record from a freshly built instance and then sets all
 * four receive times.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class MqttPropSetupSchema : SchemaNotify, IMqttPropSetupSchema
    {
        #region defined variables
        /// <summary>
        /// Public per-instance lock object. The setters below take no lock themselves, so any
        /// locking around reads and writes is done by callers that hold it.
        /// </summary>
        public readonly object thisLock = new object();
        public bool DisableRefresh { get; set; } = false;

        #region prop field variables
        private MqttProfiles _mqttProfile;
        private MqttSecureMethods _secureMethod;
        private string _server = string.Empty;
        private string _clientID = string.Empty;
        private string _user = string.Empty;
        private string _password = string.Empty;
        private ushort _checksum;
        private ushort _port;
        private ushort _pwdCrc16;
        private ushort _setupVers;
        /// <summary>
        /// The four receive times start as null on a new instance. Clear replaces that null with a
        /// non-null DateTime.MinValue.
        /// </summary>
        private DateTime? _generalRxTime;
        private DateTime? _identityRxTime;
        private DateTime? _passwordRxTime;
        private DateTime? _cloudKeyRxTime;
        private string _cloudKey = string.Empty;
        #endregion prop field variables
        #endregion defined variables

        /// <summary>
        /// SetField compares with EqualityComparer&lt;T&gt;.Default, so assigning the enum value
        /// already stored raises no notification and returns false, which the setter ignores.
        /// </summary>
        public MqttProfiles MqttProfile
        {
            get { return _mqttProfile; }
            set { SetField(ref _mqttProfile, value); }
        }
        public MqttSecureMethods SecureMethod
        {
            get { return _secureMethod; }
            set { SetField(ref _secureMethod, value); }
        }

        public ushort Checksum
        {
            get { return _checksum; }
            set { SetField(ref _checksum, value); }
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
        public string Password
        {
            get { return _password; }
            // Strings are compared by value in SetField, so assigning identical password text
            // fires no event. Password and PwdCrc16 are stored separately, and nothing here
            // recomputes the CRC when the password changes.
            set { SetField(ref _password, value); }
        }
        public ushort PwdCrc16
        {
            get { return _pwdCrc16; }
            set { SetField(ref _pwdCrc16, value); }
        }

        public ushort SetupVers
        {
            get { return _setupVers; }
            set { SetField(ref _setupVers, value); }
        }
        public DateTime? GeneralRxTime
        {
            get { return _generalRxTime; }
            set { SetField(ref _generalRxTime, value); }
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
        public DateTime? CloudKeyRxTime
        {
            get { return _cloudKeyRxTime; }
            set { SetField(ref _cloudKeyRxTime, value); }
        }
        public string CloudKey
        {
            get { return _cloudKey; }
            set { SetField(ref _cloudKey, value); }
        }
        /// <summary>
        /// Passes a newly constructed instance to the Copy extension, then assigns the receive
        /// times. Because those assignments come last, they override whatever Copy left, so each
        /// time ends as DateTime.MinValue rather than null. Each assignment notifies only if the
        /// value differed.
        /// </summary>
        public void Clear()
        {
            MqttPropSetupSchema source = new MqttPropSetupSchema();
            this.Copy(source);
            GeneralRxTime = DateTime.MinValue;
            IdentityRxTime = DateTime.MinValue;
            PasswordRxTime = DateTime.MinValue;
            CloudKeyRxTime = DateTime.MinValue;
        }
    }
}
