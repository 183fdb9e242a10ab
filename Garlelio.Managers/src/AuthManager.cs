/*
 * Sends sign-in, registration, verification, code-resend and forgot-password requests to the auth
 * hub, and turns the hub's replies back into typed events. Each outgoing call fills in the client
 * IP where needed, maps the request entity to its payload through the toolkit and sends it under
 * the toolkit's session id. Replies arrive on a single hub event and are routed by topic suffix.
 * For logon, the password is AES-encrypted on the client and the plain text is blanked before
 * mapping.
 */
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Constants;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.Rx;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.EventArgs;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Managers.Interfaces;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Garlelio.Managers
{
    public class AuthManager : ManagerBase, IAuthManager
    {
        public event EventHandler<UserLogonResponseEntity>? LoginMessageReceived;
        public event EventHandler<UserRegistrationResponseEntity>? RegistrationMessageReceived;
        public event EventHandler<UserRegistrationVerifyResponseEntity>? RegistrationVerifyMessageReceived;
        public event EventHandler<UserResendRegistrationCodeResponseEntity>? ResendRegistrationCodeMessageReceived;
        public event EventHandler<ResponseEntityBase> ForgotPasswordMessagedReceived;

        private readonly IAuthHubService _authHubService;
        private readonly IIPAddressService _ipAddressService;        

        public AuthManager(
            IManagerToolkit managerToolkit,
            IAuthHubService authHubService, IIPAddressService ipAddressService
            ) : base(managerToolkit)
        {
            _authHubService = authHubService;
            _ipAddressService = ipAddressService;

            // Attached once here for the manager's lifetime, so every hub message passes through
            // the routing handler below.
            _authHubService.HubMessageReceived += OnHubMessageReceivedHandler;
        }

        /// <summary>
        /// Forced logout uses a settable Action rather than an event, so assigning it with =
        /// replaces any earlier listener.
        /// </summary>
        public Action<UserForcedLogoutResponse>? UserForcedLogoutReceived { get; set; }

        private void OnHubMessageReceivedHandler(object? sender, HubResponseEventArgs e)
        {
            var topic = e.Topic;

            // Topics are matched by suffix in this order and the first match wins; a topic that
            // matches none is dropped silently. Each event is raised with a null sender.
            if (topic.EndsWith(CmdTopics.HubUserLogonPath))
            {
                var response = ManagerToolkit.Map<UserLogonResponseEntity>(e.Payload);
                LoginMessageReceived?.Invoke(default, response);
            }
            else if (topic.EndsWith(CmdTopics.HubUserRegistrationPath))
            {
                var response = ManagerToolkit.Map<UserRegistrationResponseEntity>(e.Payload);
                RegistrationMessageReceived?.Invoke(default, response);
            }
            else if (topic.EndsWith(CmdTopics.HubUserRegistrationVerificationPath))
            {
                var response = ManagerToolkit.Map<UserRegistrationVerifyResponseEntity>(e.Payload);
                RegistrationVerifyMessageReceived?.Invoke(default, response);
            }
            else if (topic.EndsWith(CmdTopics.HubUserResendRegistrationCodePath))
            {
                var response = ManagerToolkit.Map<UserResendRegistrationCodeResponseEntity>(e.Payload);
                ResendRegistrationCodeMessageReceived?.Invoke(default, response);
            }
            else if (topic.EndsWith(CmdTopics.HubUserForgotPasswordPath))
            {
                var response = ManagerToolkit.Map<ResponseEntityBase>(e.Payload);
                ForgotPasswordMessagedReceived?.Invoke(default, response);
            }
            else if (topic.EndsWith(CmdTopics.HubUserForcedLogoutPath))
            {
                var response = ManagerToolkit.Map<UserForcedLogoutResponse>(e.Payload);
                UserForcedLogoutReceived?.Invoke(response);
            }
        }

        public async Task LogonAsync(UserLogonRequestEntity entity)
        {
            // The caller's entity is changed in place: IpAddress and PwdE are filled and Password
            // is emptied, all before mapping, so the entity given to Map holds no plain password.
            var ipAddress = await GetIPAddressAsync();
            entity.IpAddress = ipAddress;
            // A null or empty password makes EncryptStringToBytes_Aes throw ArgumentNullException
            // before anything is sent.
            entity.PwdE = EncryptPass(entity.Password);
            entity.Password = "";
            var request = ManagerToolkit.Map<Core.ToolkitBase.Data.Payload.Json.TX.UserLogonRequest>(entity);
            await _authHubService.LogonAsync(ManagerToolkit.SessionId, request);
        }

        public async Task RegisterAsync(UserRegistrationRequestEntity entity)
        {
            var ipAddress = await GetIPAddressAsync();
            entity.IpAddress = ipAddress;
            var request = ManagerToolkit.Map<Core.ToolkitBase.Data.Payload.Json.TX.UserRegistrationRequest>(entity);
            await _authHubService.RegisterAsync(ManagerToolkit.SessionId, request);
        }

        public async Task VerifyAsync(UserRegistrationVerifyRequestEntity entity)
        {
            // Unlike the other requests, verification sends without looking up an IP address.
            var request = ManagerToolkit.Map<Core.ToolkitBase.Data.Payload.Json.TX.UserRegistrationVerifyRequest>(entity);
            await _authHubService.VerifyAsync(ManagerToolkit.SessionId, request);
        }

        public async Task ResendRegistrationCodeAsync(UserResendRegistrationCodeRequestEntity entity)
        {
            var ipAddress = await GetIPAddressAsync();
            entity.IpAddress = ipAddress;
            var request = ManagerToolkit.Map<Core.ToolkitBase.Data.Payload.Json.TX.UserResendRegistrationCodeRequest>(entity);
            await _authHubService.ResendRegistrationCodeAsync(ManagerToolkit.SessionId, request);
        }

        public async Task SendForgotPasswordLinkAsync(UserForgotPasswordRequestEntity entity)
        {
            var ipAddress = await GetIPAddressAsync();
            entity.IpAddress = ipAddress;
            var request = ManagerToolkit.Map<Core.ToolkitBase.Data.Payload.Json.TX.UserForgotPasswordRequest>(entity);
            await _authHubService.SendForgotPasswordLinkAsync(ManagerToolkit.SessionId, request);
        }

        public async Task UnsubscribeHubTopicsAsync()
        {
            await _authHubService.UnsubscribeHubTopicsAsync(ManagerToolkit.SessionId);
        }

        /// <summary>
        /// Uses the service's cached public address when it is non-empty, otherwise asks the
        /// service to look it up.
        /// </summary>
        private async Task<string> GetIPAddressAsync()
        {
            if (string.IsNullOrEmpty(_ipAddressService.PublicIPAddress))
                return await _ipAddressService.GetIPAddressAsync();
            else
                return _ipAddressService.PublicIPAddress;
        }

        /// <summary>
        /// A fresh random 16-byte IV is drawn on each call, so the same password encrypts
        /// differently each time. The result is the Base64 IV followed by the Base64 ciphertext,
        /// and 16 bytes always encode to 24 characters, so the two parts split at character 24. The
        /// key is the UTF-8 bytes of a fixed literal.
        /// </summary>
        private string EncryptPass(string password)
        {
            var bKey = Encoding.UTF8.GetBytes("PLACEHOLDER_AES_KEY_32_BYTES_000");
            var bIV = new byte[16];
            RandomNumberGenerator.Fill(bIV);
            var passwordByteHash = EncryptStringToBytes_Aes(password, bKey, bIV);
            return Convert.ToBase64String(bIV) + Convert.ToBase64String(passwordByteHash);
        }

        private byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
        {
            // An empty string is rejected the same way as null, both with ArgumentNullException.
            if (plainText == null || plainText.Length <= 0){ throw new ArgumentNullException("plainText");}
            if (Key == null || Key.Length == 0){throw new ArgumentNullException("Key");}
            if (IV == null || IV.Length == 0){throw new ArgumentNullException("IV");}
            byte[] encrypted;
            // CBC mode with PKCS7 padding: the text, written as UTF-8, is padded up to the next
            // multiple of 16 bytes. A 5-byte password gives 16 bytes of ciphertext, and a 16-byte
            // password gives 32.
            using (Aes aesAlg = Aes.Create()){
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (System.IO.MemoryStream msEncrypt = new System.IO.MemoryStream()){
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write)){
                        using (System.IO.StreamWriter swEncrypt = new System.IO.StreamWriter(csEncrypt)){
                            swEncrypt.Write(plainText);
                        }
                        // Runs after the writer's dispose has closed the CryptoStream and written
                        // the final padded block; reading inside the writer's using block would
                        // miss that block.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            return encrypted;
        }
    }
}
