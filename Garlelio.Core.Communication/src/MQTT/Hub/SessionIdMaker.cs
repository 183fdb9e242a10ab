/*
 * Builds a short session ID from the low 24 bits of the current Unix seconds and 24 random bits,
 * with their nibbles interleaved into six bytes. The bytes are encoded as URL-safe Base64 without
 * padding. The static constructor sets SessionID once, and only Build(true) replaces it later.
 */
using System;
using System.Security.Cryptography;
using Garlelio.Core.ToolkitBase.Extensions;

namespace Garlelio.Core.Communication.MQTT.Hub
{
    public class SessionIdMaker
    {
        static SessionIdMaker()
        {
            SessionID = Build();
        }

        public static string Build(bool Update = false)
        {
            try
            {
                // Masking keeps 24 bits, so this time part wraps every 16777216 seconds.
                var epocconv = (UInt64)DateTime.UtcNow.Subtract(TimeUtils.Jan1St1970).TotalSeconds;
                var epoch = BitConverter.GetBytes(epocconv & 0x00FFFFFF);

                // The upper bound of GetInt32 is exclusive, so the nonce lies in 1 to 16777214.
                var number = RandomNumberGenerator.GetInt32(1, 16777215);
                var nonce = BitConverter.GetBytes((UInt64)number & 0x00FFFFFF);

                var buff = new byte[6];

                // Even bytes take the epoch's low nibble and the nonce's high nibble; the odd
                // bytes, set below, take the reverse. The zeros are overwritten. Because the
                // nibbles never overlap, the addition acts like OR. For example, epoch 0x3A and
                // nonce 0xC5 give 0xCA here and 0x35 for the odd byte.
                buff[0] = (byte)(((epoch[0] & 0x0F) + (nonce[0] & 0xF0)));
                buff[1] = (0);
                buff[2] = (byte)(((epoch[1] & 0x0F) + (nonce[1] & 0xF0)));
                buff[3] = (0);
                buff[4] = (byte)(((epoch[2] & 0x0F) + (nonce[2] & 0xF0)));
                buff[5] = (0);

                buff[1] = (byte)(((epoch[0] & 0xF0) + (nonce[0] & 0x0F)));
                buff[3] = (byte)(((epoch[1] & 0xF0) + (nonce[1] & 0x0F)));
                buff[5] = (byte)(((epoch[2] & 0xF0) + (nonce[2] & 0x0F)));

                // Six bytes encode to exactly eight Base64 characters with no padding. Replacing
                // '+' and '/' keeps the ID free of characters that are special in URLs and MQTT
                // topics.
                var b64 = Convert.ToBase64String(buff,Base64FormattingOptions.None).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                if (Update) SessionID = b64;
                return b64;

            }
            catch (Exception ex)
            {
            }
            // Any failure yields null, and SessionID is left unchanged.
            return null;
        }
        public static string SessionID { get; private set; }
    }

}
