/*
 * Decides whether the app may send commands to the connected device, and moves the device into
 * technician authorisation mode. The current transport, read from the connection broker, picks
 * which setup flag (USB, Wifi or MQTT) controls technician authorisation and which localized error
 * message is thrown. Mode changes are sent through the sender proxy. They are confirmed by polling
 * the cached system status, whose AuthMode is read under that status object's lock.
 * TransmitModifyAuth sends the key, waits for the device, then throws if it is still in Default
 * mode. SkipVerification bypasses the throwing checks, the wait and the dialog decision.
 */
using System;

using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Localization;

namespace Garlelio.Core.ToolkitBase.Data.Agent {
    public class AuthorisationAgent : IAuthorisationAgent {
        private readonly IConnectionBroker _broker;
        private readonly IDataCache _data;
        private readonly IConnectionMsgHeader _stats;
        private readonly ISenderProxy _cmdTx;
        /// <summary>
        /// Compared with the value passed to VerifyFactory; only an exact match sets IsFactoryAuth.
        /// </summary>
        private const int FACTORY_TECHKEY = 713680;
        /// <summary>
        /// Holds the key last given for Wifi or MQTT, so that WaitForTechAuth can resend it on
        /// every polling attempt; the Serial path sends its key directly and does not store it.
        /// </summary>
        private int AuthKey;
        /// <summary>
        /// Limits each polling loop in WaitForTechAuth. On Serial, 25 attempts at 50 ms give up to
        /// about 1.25 s of sleep. On Wifi or MQTT, 25 attempts at 2 × 120 ms give up to about 6 s.
        /// </summary>
        private int maxWaitAttempts = 25;
        public AuthorisationAgent(IConnectionBroker broker, IDataCache data, IConnectionMsgHeader stats, ISenderProxy cmdTx) {
            _broker = broker;
            _data = data;
            _stats = stats;
            _cmdTx = cmdTx;
        }

        public bool IsFactoryAuth { get; set; }
        public bool SkipVerification { get; set; }

        /// <summary>
        /// Latches: once IsFactoryAuth is true, later calls return true whatever value they pass,
        /// unless the setter clears it. A value with a fractional part can never match the integer
        /// constant.
        /// </summary>
        public bool VerifyFactory(decimal value) {
            if (!IsFactoryAuth) 
                IsFactoryAuth = value == FACTORY_TECHKEY;

            return IsFactoryAuth;
        }

        /// <summary>
        /// True only when the current transport requires technician authorisation and the cached
        /// status still shows Default mode. It is always false while SkipVerification is set.
        /// </summary>
        public bool ShowVerificationDialog() {

            if (SkipVerification) return false;

            return hasAllowTechAuth() && _data.SystemStatus.AuthMode == SysAuthModes.Default;
        }

        /// <summary>
        /// Convert.ToInt32 throws FormatException on non-numeric text before anything is sent.
        /// After the blocking send-and-wait, VerifyTechAuth throws if the device has not reached
        /// technician mode in time, so the caller sees the failure as an exception.
        /// </summary>
        public void TransmitModifyAuth(string value) {

            TransmitModifyAuthMode(Convert.ToInt32(value));

            VerifyTechAuth();

        }

        /// <summary>
        /// Maps the transport to its setup flag: Serial and UsbLegacy use the USB flag, Wifi uses
        /// the Wifi flag, and WebAccess and MQTT share the MQTT flag. Any other mode yields false,
        /// meaning technician authorisation is not required.
        /// </summary>
        private bool hasAllowTechAuth() {
            var result = false;

            switch (_broker.TransportMode) {
                case TransportModes.Serial:
                    result = _data.SystemSetup.AllowTechAuthUsb;
                    break;
                case TransportModes.Wifi:
                    result = _data.SystemSetup.AllowTechAuthWifi;
                    break;
                case TransportModes.WebAccess:
                    result = _data.SystemSetup.AllowTechAuthMqtt;
                    break;
                case TransportModes.MQTT:
                    result = _data.SystemSetup.AllowTechAuthMqtt;
                    break;
                case TransportModes.UsbLegacy:
                    result = _data.SystemSetup.AllowTechAuthUsb;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// The parameter shadows the AuthKey field, so the Wifi and MQTT branches write
        /// this.AuthKey explicitly to keep the key for the resend loop.
        /// </summary>
        private void TransmitModifyAuthMode(int AuthKey) {

            switch (_broker.TransportMode) {
                case TransportModes.Serial:
                    if (_stats.Connected && _stats.EnableTx) {
                        // the Auth tech Key is submitted as the body of the next Modify_AuthMode.Override Msg
                        _cmdTx.Modify_AuthMode(AuthKey, SysAuthModes.Technician);
                        // Requests a fresh system status so that the polling in WaitForTechAuth
                        // can see the mode change; on Serial the loop only re-requests status and
                        // never resends the key.
                        _cmdTx.RequestInfo(CommandTypes.InfoSystemStatus);
                        WaitForTechAuth();
                    }
                    break;
                case TransportModes.Wifi:
                    // No message is sent here; the loop in WaitForTechAuth sends Modify_AuthMode
                    // with this stored key until the device reports technician mode.
                    this.AuthKey = AuthKey;
                    WaitForTechAuth();
                    break;

                case TransportModes.MQTT:
                    this.AuthKey = AuthKey;
                    WaitForTechAuth();
                    break;
                // Nothing is sent on UsbLegacy, and WaitForTechAuth returns at once for that
                // transport.
                case TransportModes.UsbLegacy:
                    if (_stats.Connected && _stats.EnableTx) {
                        WaitForTechAuth();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reports the cached mode only while connected with transmit enabled; when disconnected it
        /// returns false even if the cache still says Technician.
        /// </summary>
        public bool InTechnicianMode() {
            var result = false;

            if (_stats.Connected && _stats.EnableTx)
                result = _data.SystemStatus.AuthMode == SysAuthModes.Technician;

            return result;
        }

        /// <summary>
        /// Unlike ShowVerificationDialog, a transport that needs no technician authorisation counts
        /// as verified. Without a connection or with transmit disabled the result is false, unless
        /// SkipVerification is set.
        /// </summary>
        public bool VerifiedTechAuth() {
            var result = false;

            if (SkipVerification) {
                result = true;

            } else if (_stats.Connected && _stats.EnableTx) {
                result = !hasAllowTechAuth() || _data.SystemStatus.AuthMode == SysAuthModes.Technician;
            }

            return result;
        }

        /// <summary>
        /// Throws a localized exception for the current transport when it is disconnected or
        /// read-only. WebAccess and unknown modes fall to default and pass.
        /// </summary>
        public void VerifyTxAllowed() {

            if (SkipVerification) return;

            switch (_broker.TransportMode) {
                case TransportModes.Serial:
                    // Connected is checked before EnableTx in every branch, so a lost connection
                    // reports the no-connection message rather than the read-only one.
                    if (!_stats.Connected)
                        throw new Exception(AppResources.Lbl_MessageNoUsbConnection);

                    if (!_stats.EnableTx)
                        throw new Exception(AppResources.Lbl_MessageUsbReadOnly);
                    break;
                case TransportModes.Wifi:
                    if (!_stats.Connected)
                        throw new Exception(AppResources.Lbl_MessageNoNetworkConnection);

                    if (!_stats.EnableTx)
                        throw new Exception(AppResources.Lbl_MessageNetworkReadOnly);
                    break;
                case TransportModes.MQTT:
                    if (!_stats.Connected)
                        throw new Exception(AppResources.Lbl_MessageNoMqttConnection);

                    if (!_stats.EnableTx)
                        throw new Exception(AppResources.Lbl_MessageMqttReadOnly);
                    break;
                case TransportModes.UsbLegacy:
                    if (!_stats.Connected)
                        throw new Exception(AppResources.Lbl_MessageNoUsbConnection);

                    if (!_stats.EnableTx)
                        throw new Exception(AppResources.Lbl_MessageUsbReadOnly);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passes only for Serial or UsbLegacy; every other transport, including Wifi and MQTT,
        /// throws the no-USB-connection message.
        /// </summary>
        public void VerifyUsb() {

            if (SkipVerification) return;

            switch (_broker.TransportMode) {
                case TransportModes.Serial:
                case TransportModes.UsbLegacy:
                    return;
                default:
                    throw new Exception(AppResources.Lbl_MessageNoUsbConnection);
            }
        }
        /// <summary>
        /// Transport checks run first, so connection and read-only problems are reported before the
        /// setup-mode error.
        /// </summary>
        public void VerifyTxInSetup() {
            VerifyTxAllowed();
            VerifyTechAuth();
        }

        /// <summary>
        /// Throws only when technician authorisation applies to this transport and the cached mode
        /// is still Default; transports that need no authorisation always pass.
        /// </summary>
        private void VerifyTechAuth() {

            if (SkipVerification)
                return;

            if (hasAllowTechAuth() && _data.SystemStatus.AuthMode == SysAuthModes.Default) {

                throw new Exception(AppResources.Lbl_MessageNotInSetupMode);

            }
        }

        /// <summary>
        /// Blocks the calling thread with Thread.Sleep until the cached AuthMode becomes Technician
        /// or maxWaitAttempts runs out. It returns silently on timeout, leaving callers such as
        /// TransmitModifyAuth to detect the failure. Each loop runs only when connected and the
        /// transport's own setup flag allows technician authorisation.
        /// </summary>
        public void WaitForTechAuth() {

            if (SkipVerification)
                return;

            switch (_broker.TransportMode) {

                case TransportModes.Serial:

                    if (_stats.Connected && _data.SystemSetup.AllowTechAuthUsb) {
                        var currAttempt = 0;
                        var authMode = SysAuthModes.Default;

                        do {
                            currAttempt++;


                            // AuthMode is copied under SystemStatus.thisLock, so the read is
                            // coordinated with any other code that holds the same lock.
                            lock (_data.SystemStatus.thisLock) {
                                authMode = _data.SystemStatus.AuthMode;
                            }
                            if (authMode == SysAuthModes.Technician) {
                                // Forcing the counter to the limit ends the do-while after this
                                // pass instead of breaking out of it.
                                currAttempt = maxWaitAttempts;
                            } else {
                                // Each unsuccessful pass asks for a new status and sleeps 50 ms,
                                // so the next read can pick up the reply.
                                _cmdTx.RequestInfo(CommandTypes.InfoSystemStatus);
                                System.Threading.Thread.Sleep(50);
                            }

                        } while (currAttempt < maxWaitAttempts);
                    }
                    break;

                case TransportModes.Wifi:

                    if (_stats.Connected && _data.SystemSetup.AllowTechAuthWifi) {
                        var currAttempt = 0;
                        var authMode = SysAuthModes.Default;

                        do {
                            currAttempt++;

                            lock (_data.SystemStatus.thisLock) {
                                authMode = _data.SystemStatus.AuthMode;
                            }
                            if (authMode == SysAuthModes.Technician) {
                                currAttempt = maxWaitAttempts;
                            } else {
                                // The key is resent on every pass, with a 120 ms pause before and
                                // after the status request, so a lost message is retried up to
                                // maxWaitAttempts times.
                                _cmdTx.Modify_AuthMode(AuthKey, SysAuthModes.Technician);
                                System.Threading.Thread.Sleep(120);
                                _cmdTx.RequestInfo(CommandTypes.InfoSystemStatus);
                                System.Threading.Thread.Sleep(120);
                            }

                        } while (currAttempt < maxWaitAttempts);
                    }

                    break;

                case TransportModes.MQTT:

                    if (_stats.Connected && _data.SystemSetup.AllowTechAuthMqtt) {
                        var currAttempt = 0;
                        var authMode = SysAuthModes.Default;

                        do {
                            currAttempt++;

                            lock (_data.SystemStatus.thisLock) {
                                authMode = _data.SystemStatus.AuthMode;
                            }
                            if (authMode == SysAuthModes.Technician) {
                                currAttempt = maxWaitAttempts;
                            } else {
                                // Same resend-then-poll cycle as the Wifi branch, with the same
                                // 120 ms pauses.
                                _cmdTx.Modify_AuthMode(AuthKey, SysAuthModes.Technician);
                                System.Threading.Thread.Sleep(120);
                                _cmdTx.RequestInfo(CommandTypes.InfoSystemStatus);
                                System.Threading.Thread.Sleep(120);
                            }

                        } while (currAttempt < maxWaitAttempts);
                    }
                    break;

                case TransportModes.UsbLegacy:

                    //Dont wait, as UsbLegacy is monitoring always, and Next time around it should be available
                    break;
                default:
                    break;
            }
        }

    }
}
