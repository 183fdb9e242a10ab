/*
 * Pushes MQTT settings to a device over USB and reads them back until the device's copy matches
 * the requested values. BeginSend stores the target schema in Setup, clears the cached reply
 * timestamps and match flags, and starts the timer. Each call to Processing_Task advances one
 * step: reconnect over USB, confirm a status reply, request the current property groups, then
 * verify each group, rewriting it and requesting it again until it matches or runs out of
 * attempts. Replies arrive in the shared IDataCache schemas, where a timestamp of
 * DateTime.MinValue means no reply yet, and the saved event fires only when all five groups match.
 * MqttProvisionOptionSchema is a separate holder of provisioning options with a field-by-field
 * copy.
 */
using System;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    /// <summary>
    /// Step-driven sub-task whose progress lives in the base class's Step and Attempt counters;
    /// Setup holds the wanted values and the data cache holds what the device last reported.
    /// </summary>
    public class MqttPropSetupTx : AsyncSubTaskTxBase<MqttPropSetupSchema>, IMqttPropSetupTx

    {
        readonly IDataCache _data;
        readonly IConnectionBroker _broker;
        readonly IWatchMonToolkitSettings _settings;
        readonly ICmdScheduler _cmdScheduler;

        /// <summary>
        /// One flag per verified group, set during the verify steps and combined in step 22 to
        /// decide between the saved event and the error task.
        /// </summary>
        bool _hasMatchPropGen;
        bool _hasMatchPropId;
        bool _hasMatchPropPwd;
        bool _hasMatchPropCloudKey;
        bool _hasMatchMqttEnable;
        
        public MqttPropSetupTx(
            ITimer timer, 
            ISenderProxy cmdTx,
            IDataCache data, 
            IConnectionBroker broker, 
            IWatchMonToolkitSettings settings,
            ICmdScheduler cmdScheduler): base(timer, cmdTx)
        {
            _data  = data;
            _broker = broker;
            _settings = settings;
            _cmdScheduler = cmdScheduler;
        }


        /// <summary>
        /// Limits and timer intervals for the base class: write/verify retries for each property
        /// group, the fast pace for back-to-back requests, and the slower pace while waiting for
        /// replies.
        /// </summary>
        protected override int MaxAttempts { get { return 5; } }
        protected override int IntervalShort { get { return 300; } }
        protected override int IntervalMonitor { get { return 1000; } }
        protected override int MaxConnectAttempts { get { return 90; } }
        protected override int IntervalRqstReply { get { return 1000; } }


        /// <summary>
        /// Starts a new run from step 0, so the first timer-driven call to Processing_Task runs
        /// step 1.
        /// </summary>
        public override void BeginSend(MqttPropSetupSchema setup)
        {
            Setup = setup; //required

            // Clearing the reply timestamps under the schema lock keeps replies cached by an
            // earlier run from counting as matches.
            MqttPropSetupSchema data = _data.MqttPropSetup;
            lock (data.thisLock)
            {
                data.GeneralRxTime = DateTime.MinValue;
                data.IdentityRxTime = DateTime.MinValue;
                data.PasswordRxTime = DateTime.MinValue;
                data.CloudKeyRxTime = DateTime.MinValue;
            }

            _hasMatchPropGen = false;
            _hasMatchPropId = false;
            _hasMatchPropPwd = false;
            _hasMatchPropCloudKey = false;
            _hasMatchMqttEnable = false;

            // Resetting both counters and switching to the short interval restarts the sequence
            // even if a previous run stopped partway.
            Attempt = 0;
            Step = 0;
            
            TimerAgent.SetInterval(IntervalShort);
            TimerAgent.Start();
        }


        /// <summary>
        /// Step is incremented before the switch, so "Step -= 1" repeats the current case on the
        /// next call, "Step -= 2" goes back one case before it, and "Step++" or "Step += 2" skips
        /// ahead.
        /// </summary>
        protected override void Processing_Task() 
        {
            Step++;


            switch (Step)
            {
                case 1:
                    Attempt = 0;
                    // From here on each tick waits the reply interval, giving the connection and
                    // the device time to answer between checks.
                    TimerAgent.SetInterval(IntervalRqstReply);
                    OnProgressTask("Restart connection");
                    _broker.ModifyConnectionNone();
                    break;

                case 2:
                    OnProgressTask("Connecting to USB");
                    _broker.ModifyConnectionUsb(_settings.SerialName);
                    break;

                case 3:
                    // Trace: attempts 1 to 5 always loop back even if USB is already up; from
                    // attempt 6 the step succeeds once connected, and after attempt 90 it reports
                    // an error.
                    Attempt++;
                    OnProgressTask($"Verify connection to USB (attempt {Attempt})");
                    
                    if (Attempt > 5 && _broker.UsbConnected)
                    {
                        OnSubTaskSuccess("Connected via USB");
                        Attempt = 0;

                        // Clears the status timestamp so step 4 only accepts a status reply
                        // received after the USB connection was confirmed.
                        _data.CellGroupStatus.CollectRxTime = DateTime.MinValue;
                    }
                    else if (Attempt > MaxConnectAttempts)
                    {
                        OnSubTaskError("NOT connected via USB");
                        Processing_ErrorTask();                        
                    }
                    else
                    {
                        Step -= 1;
                    }
                    break;

                case 4:
                    Attempt++;
                    OnProgressTask($"Verify reply (attempt {Attempt})");
                    
                    // A non-MinValue timestamp means a status reply arrived; otherwise a rapid
                    // status request is sent and the step repeats, up to MaxAttempts checks.
                    if (_data.CellGroupStatus.CollectRxTime != DateTime.MinValue)
                    {
                        OnSubTaskSuccess("Confirm reply from device");
                        Attempt = 0;

                        // Pauses the command scheduler once the device has replied and before the
                        // property requests begin.
                        _cmdScheduler.Pause();
                    }
                    else if (Attempt >= MaxAttempts)
                    {
                        OnSubTaskError("No reply to device via USB");
                        Processing_ErrorTask();
                    }
                    else
                    {
                        CmdTx.RequestInfo(CmdRequestTypes.StatusRapidInfo);
                        Step -= 1;
                    }
                    break;

                case 5:
                    // Steps 5 to 10 send six requests one per short tick; the timestamps are
                    // cleared first so the verify steps only see answers to these requests.
                    TimerAgent.SetInterval(IntervalShort);

                    _data.MqttPropSetup.GeneralRxTime = DateTime.MinValue;
                    _data.MqttPropSetup.IdentityRxTime = DateTime.MinValue;
                    _data.MqttPropSetup.PasswordRxTime = DateTime.MinValue;
                    _data.MqttPropSetup.CloudKeyRxTime = DateTime.MinValue;

                    _data.SystemSetup.CollectRxTime = DateTime.MinValue;
                    _data.CommsChSetup.CollectRxTime = DateTime.MinValue;                    

                    OnProgressTask("Collect General Web Properties");
                    CmdTx.RequestInfo(CmdRequestTypes.MqttProp_General);
                    break;

                case 6:
                    OnProgressTask("Collect Web Prop");
                    CmdTx.RequestInfo(CmdRequestTypes.MqttProp_Password);
                    break;

                case 7:
                    OnProgressTask("Collect Web Identity");
                    CmdTx.RequestInfo(CmdRequestTypes.MqttProp_ID);
                    break;

                case 8:
                    OnProgressTask("Collect Web CloudKey");
                    CmdTx.RequestInfo(CmdRequestTypes.MqttProp_CloudKey);
                    break;

                case 9:
                    OnProgressTask("Collect System setup");
                    CmdTx.RequestInfo(CmdRequestTypes.SystemSetupInfo);
                    break;

                case 10:
                    OnProgressTask("Collect Integration setup");
                    CmdTx.RequestInfo(CmdRequestTypes.CommsChSetupInfo);
                    // Returns to the reply interval and zeroes Attempt before the verify loops,
                    // which count their own writes.
                    TimerAgent.SetInterval(IntervalRqstReply);
                    Attempt = 0;
                    break;

                case 11:
                    // Attempt counts checks of this group; on a mismatch the setup is written,
                    // step 12 requests the group again and steps back to 11.
                    Attempt++;
                    _hasMatchPropGen = Match_MsgSaveMqttPropGen();

                    if (_hasMatchPropGen)
                    {                        
                        OnProgressTask("Verified General Web Properties");
                        
                        // A match on the first check means the device already held these values
                        // before any write, which the "[match]" label reports.
                        if (Attempt == 1) OnSubTaskSuccess("Device General Properties [match]"); 
                        else              OnSubTaskSuccess("Device General Properties"); 

                        // Step 12 is skipped: after this increment the next call adds one more and
                        // lands on step 13.
                        Step++;
                        Attempt = 0;
                    }
                    else
                    {
                        OnProgressTask($"Save General Web Properties (attempt {Attempt})");
                        // Writes Setup to the device with the argument used for the general group;
                        // the other groups pass their own argument values.
                        CmdTx.Write(Setup, 1);
                    }
                    break;

                case 12:
                    // Trace with MaxAttempts 5: the fifth failed check still writes, then this
                    // test sees 5 >= 5 and reports the error.
                    if (Attempt >= MaxAttempts)
                    {
                        OnSubTaskError("Device General Properties");
                        Attempt = 0;
                        // On error Step stays at 12, so the next call moves on to the next group
                        // and the cleared match flag makes step 22 fail.
                        return;
                    }
                    else
                    {
                        OnProgressTask("Collect General Web Properties");
                        CmdTx.RequestInfo(CmdRequestTypes.MqttProp_General);
                        // Goes back to step 10, so the next call re-runs the verify in step 11
                        // against the freshly requested reply.
                        Step -= 2;
                    }
                    break;

                case 13:
                    Attempt++;
                    // Same write, re-request and verify loop as steps 11 and 12, applied to the
                    // password group.
                    _hasMatchPropPwd = Match_MsgSaveMqttPropPwd();

                    if (_hasMatchPropPwd)
                    {                        
                        OnProgressTask("Verified Web Prop");
                        
                        if (Attempt == 1) OnSubTaskSuccess("Device Password [match]"); 
                        else              OnSubTaskSuccess("Device Password"); 

                        Step++;
                        Attempt = 0;
                    }
                    else
                    {
                        OnProgressTask($"Save Web Prop (attempt {Attempt})");
                        CmdTx.Write(Setup, 4);
                    }
                    break;

                case 14:
                    if (Attempt >= MaxAttempts)
                    {
                        OnSubTaskError("Device Password");
                        Attempt = 0;
                        return;
                    }
                    else
                    {
                        OnProgressTask("Collect Web Prop");
                        CmdTx.RequestInfo(CmdRequestTypes.MqttProp_Password);
                        Step -= 2;
                    }
                    break;

                case 15:
                    Attempt++;
                    // Same loop for the identity group, checking client ID and user.
                    _hasMatchPropId = Match_MsgSaveMqttPropID();

                    if (_hasMatchPropId)
                    {                        
                        OnProgressTask("Verified Web Identity");
                        
                        if (Attempt == 1) OnSubTaskSuccess("Device Identity [match]");
                        else              OnSubTaskSuccess("Device Identity"); 

                        Step++;
                        Attempt = 0;
                    }
                    else
                    {
                        OnProgressTask($"Save Web Identity (attempt {Attempt})");
                        CmdTx.Write(Setup, 2);
                    }
                    break;

                case 16:
                    if (Attempt >= MaxAttempts)
                    {
                        OnSubTaskError("Device Identity");
                        Attempt = 0;
                        return;
                    }
                    else
                    {
                        OnProgressTask("Collect Web Identity");
                        CmdTx.RequestInfo(CmdRequestTypes.MqttProp_ID);
                        Step -= 2;
                    }
                    break;

                case 17:
                    Attempt++;
                    // Same loop for the cloud key group.
                    _hasMatchPropCloudKey = Match_MsgSaveMqttPropCloudKey();

                    if (_hasMatchPropCloudKey)
                    {                        
                        OnProgressTask("Verified Web CloudKey");
                        
                        if (Attempt == 1) OnSubTaskSuccess("Device CloudKey [match]"); 
                        else              OnSubTaskSuccess("Device CloudKey"); 

                        Step++;
                        Attempt = 0;
                    }
                    else
                    {
                        OnProgressTask($"Save Web CloudKey (attempt {Attempt})");
                        CmdTx.Write(Setup, 5);
                    }
                    break;

                case 18:
                    if (Attempt >= MaxAttempts)
                    {
                        OnSubTaskError("Device CloudKey");
                        Attempt = 0;
                        return;
                    }
                    else
                    {
                        OnProgressTask("Collect Web CloudKey");
                        CmdTx.RequestInfo(CmdRequestTypes.MqttProp_CloudKey);
                        Step -= 2;
                    }
                    break;

                case 19:
                    Attempt++;
                    // Checks the cached system and integration setup; on a mismatch it sends the
                    // enable command, and steps 20 and 21 request both setups again before looping
                    // back here.
                    _hasMatchMqttEnable = Match_MqttEnable();
                    
                    if (_hasMatchMqttEnable)
                    {
                        OnProgressTask("Verified Device Web Enable configuration");
                        
                        if (Attempt == 1) OnSubTaskSuccess("Device Web Enabled [match]");
                        else              OnSubTaskSuccess("Device Web Enabled"); 

                        // From 19 this gives 21, and the next call lands on 22, skipping both
                        // collect steps.
                        Step += 2; //skip collect
                        Attempt = 0;
                    }
                    else
                    {
                        OnProgressTask($"Save Device Web Enabled (attempt {Attempt})");
                        CmdTx.Modify_MqttEnable();
                    }
                    break;

                case 20:
                    OnProgressTask("Collect System setup");
                    CmdTx.RequestInfo(CmdRequestTypes.SystemSetupInfo);
                    break;

                case 21:
                    // This loop is limited by MaxConnectAttempts (90) instead of MaxAttempts; on
                    // error Step stays at 21, so the next call reaches step 22, where the cleared
                    // flag sends it to the error task.
                    if (Attempt >= MaxConnectAttempts)
                    {
                        OnSubTaskError("Device Web Enabled");
                        Attempt = 0;
                        return;
                    }
                    else
                    {
                        OnProgressTask("Collect Integration setup");
                        CmdTx.RequestInfo(CmdRequestTypes.CommsChSetupInfo);
                        // Going back three steps to 18 makes the next call re-run the verify in
                        // step 19.
                        Step -= 3;
                    }
                    break;
                
                
                case 22:
                    // Stops the timer first, so no further steps run after the outcome is decided.
                    TimerAgent.Stop();

                    // Every group must have matched; a group that hit its attempt limit leaves its
                    // flag false and the run ends in the error task.
                    if (_hasMatchPropGen && _hasMatchPropId && _hasMatchPropPwd && _hasMatchPropCloudKey && _hasMatchMqttEnable)
                    {
                        InvokeSavedEvent();
                    }
                    else
                    {
                        Processing_ErrorTask();
                    }
                    break;

                default:
                    // Any step number outside 1 to 22 resets the counters, so the next call starts
                    // again at step 1.
                    Step = 0;
                    Attempt = 0;
                    break;
            }
        }

        /// <summary>
        /// True when a general reply has been received and its profile, security method, port and
        /// server all equal the requested values.
        /// </summary>
        private bool Match_MsgSaveMqttPropGen()
        {
            bool isFound = false;
            MqttPropSetupSchema data = _data.MqttPropSetup;
            
            // Reading under the schema lock compares the cached fields as one set, as long as the
            // writer of the cache uses the same lock.
            lock(data.thisLock)
            {
                if (data.GeneralRxTime != null)
                {
                    if ( data.GeneralRxTime != DateTime.MinValue
                        && data.MqttProfile == Setup.MqttProfile
                        && data.SecureMethod == Setup.SecureMethod
                        && data.Port == Setup.Port
                        && AreEqual(data.Server, Setup.Server)
                    )
                    {
                        isFound = true;
                    }
                }
            }

            return isFound;
        }

        private bool Match_MsgSaveMqttPropPwd()
        {
            bool isFound = false;
            MqttPropSetupSchema data = _data.MqttPropSetup;
            
            lock(data.thisLock)
            {
                if (data.PasswordRxTime != null)
                {
                    if ( data.PasswordRxTime != DateTime.MinValue )
                    {
                        // Compares the password CRC16 values rather than the password text.
                        isFound = data.PwdCrc16 == Setup.PwdCrc16;
                    }
                }
            }

            return isFound;
        }

        private bool Match_MsgSaveMqttPropID()
        {
            bool isFound = false;
            MqttPropSetupSchema data = _data.MqttPropSetup;
            
            lock(data.thisLock)
            {
                if (data.IdentityRxTime != null)
                {
                    // Client ID and user are compared with AreEqual, so null and empty values
                    // count as equal.
                    if ( data.IdentityRxTime != DateTime.MinValue 
                        && AreEqual(data.ClientID, Setup.ClientID)
                        && AreEqual(data.User, Setup.User)
                    )
                    {
                        isFound = true;
                    }
                }
            }

            return isFound;
        }

        private bool Match_MsgSaveMqttPropCloudKey()
        {
            bool isFound = false;
            MqttPropSetupSchema data  = _data.MqttPropSetup;

            lock(data.thisLock)
            {
                if (data.CloudKeyRxTime != null)
                {
                    if ( data.CloudKeyRxTime != DateTime.MinValue )
                    {
                        // The cloud key comparison also treats null and empty as equal.
                        isFound = AreEqual(data.CloudKey, Setup.CloudKey);
                    }
                }
            }

            return isFound;
        }


        /// <summary>
        /// True only when both setups have been received, the system setup has ShowMqtt set, the
        /// broadcast mode is not Disabled and MqttTxBroadcast is on.
        /// </summary>
        private bool Match_MqttEnable()
        {
            bool isFound = false;
            SystemSetupSchema sad = _data.SystemSetup;
            CommsChSetupSchema scd = _data.CommsChSetup;

            // Both schema locks are taken in the same order on every call, and the check uses
            // whatever replies were last cached for the two setups.
            lock(sad.thisLock)
            lock(scd.thisLock)
            {
                if (sad.CollectRxTime != DateTime.MinValue
                    && sad.ShowMqtt
                    && scd.CollectRxTime != DateTime.MinValue
                    && scd.MqttBroadcastMode != MqttBroadcastModes.Disabled
                    && scd.MqttTxBroadcast == true
                )
                {
                    isFound = true;
                }
            }

            return isFound;
        }

        /// <summary>
        /// Null and empty strings count as equal, and other values use case-sensitive ordinal
        /// comparison: (null, "") gives true, ("x", null) gives false, ("a", "A") gives false.
        /// </summary>
        private bool AreEqual(string a, string b)
        {
            if (!string.IsNullOrEmpty(a))
            {
                return string.Equals(a,b);
            }
            else
            {
                return string.IsNullOrEmpty(b);
            }
        }
    }

    /// <summary>
    /// Holds the provisioning options, namely a cloud key and flags for reboot, team membership and
    /// which ownership, system ID and cloud key checks to skip.
    /// </summary>
    public class MqttProvisionOptionSchema
    {
        public string CloudKey {get; set;}
        public bool ForcedReboot { get; set; }
        public bool AddToTeam { get; set; }
        public bool IgnoreOwner { get; set; }
        public bool IgnoreSystemID { get; set; }
        public bool IgnoreCloudKey { get; set; }

        /// <summary>
        /// Overwrites this instance with the values from source.
        /// </summary>
        public void Copy(MqttProvisionOptionSchema source)
        {
            Copy(this, source);
        }
        
        /// <summary>
        /// Assigns all six properties from source to target; a null argument throws
        /// NullReferenceException when the first property is accessed.
        /// </summary>
        public static void Copy(MqttProvisionOptionSchema target, MqttProvisionOptionSchema source)
        {
            target.CloudKey = source.CloudKey;
            target.ForcedReboot = source.ForcedReboot;
            target.AddToTeam = source.AddToTeam;
            target.IgnoreOwner = source.IgnoreOwner;
            target.IgnoreSystemID = source.IgnoreSystemID;
            target.IgnoreCloudKey = source.IgnoreCloudKey;
        }
    }

}
