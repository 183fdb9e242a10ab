namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using global::Garlelio.Core.ToolkitBase.Interfaces;

    //---------------------------
    // Shunt device
    //---------------------------
    public class ShuntDeviceSchema : IShuntDeviceSchema
    {
        /// <summary>
        /// Gets or sets the serial no.
        /// </summary>
        [DefaultValue(0)]
        public uint SerialNo { get; set; }

        /// <summary>
        /// Gets or sets the manu code.
        /// </summary>
        [DefaultValue(0)]
        public uint ManuCode { get; set; }

        /// <summary>
        /// Gets or sets the part number.
        /// </summary>
        [DefaultValue(0)]
        public ushort PartNum { get; set; }

        /// <summary>
        /// Gets or sets the vers code.
        /// </summary>
        [DefaultValue(0)]
        public ushort VersCode { get; set; }

        /// <summary>
        /// Gets or sets the pns1.
        /// </summary>
        [DefaultValue("")]
        public string Pns1 { get; set; }

        /// <summary>
        /// Gets or sets the PNS2.
        /// </summary>
        [DefaultValue("")]
        public string Pns2 { get; set; }

        // Copy the source values to self
        public void Copy(IShuntDeviceSchema source)
        {
            // Delegates to the static overload with this instance as the target, so both copy
            // paths share one field list. A field added to the class must be added there or it
            // silently stays at its old value.
            Copy(this, source);
        }

        /// <summary>
        /// Copies all six members field by field from source to target. Strings are copied by
        /// reference, which is fine because strings are immutable. A null target or source throws
        /// on the first assignment.
        /// </summary>
        public static void Copy(IShuntDeviceSchema target, IShuntDeviceSchema source)
        {
            target.SerialNo = source.SerialNo;
            target.ManuCode = source.ManuCode;
            target.PartNum = source.PartNum;
            target.VersCode = source.VersCode;
            target.Pns1 = source.Pns1;
            target.Pns2 = source.Pns2;
        }
    } //-- end of class ShuntDeviceSchema --//
}
