/*
 * Licence details for one serial number, holding the expiry both as raw text and as a DateTime.
 * Nothing in this class converts between the two.
 */
using System;
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.MQTT
{
    public class MsgLicensing
    {
        public uint SerialNo { get; set; } = 0;
        public ushort Level { get; set; } = 0;
        /// <summary>
        /// Kept as text; ExpiryDate stays at its default value until some other code sets it.
        /// </summary>
        public string? Expiry { get; set; }

        public DateTime ExpiryDate { get; set; }
    }
}
