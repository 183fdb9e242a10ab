/*
 * Plain data holder for one direction's remote setup values, using the same sixteen names as each
 * charge and discharge group in ControlRemoteSetupSchema; it does not derive from SchemaNotify, so
 * its auto-properties set values directly. With IsReference false, DataContractSerializer writes
 * every DataMember and writes a shared instance once for each place it appears.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <inheritdoc cref="IControlRemoteSetupTarget"/>
    [ExcludeFromCodeCoverage]
    [DataContract(Namespace = "Garlelio", IsReference = false)]
    public class ControlRemoteSetupTarget : IControlRemoteSetupTarget
    {
        #region Properties

        [DataMember]
        public ushort NormVolt { get; set; }
        [DataMember]
        public ushort NormAmp { get; set; }
        [DataMember]
        public ushort NormVA { get; set; }

        [DataMember]
        public ushort LimpVolt { get; set; }
        [DataMember]
        public ushort LimpAmp { get; set; }
        [DataMember]
        public ushort LimpVA { get; set; }

        [DataMember]
        public ushort Scale16_volt { get; set; }
        [DataMember]
        public ushort Scale16_amp { get; set; }
        [DataMember]
        public ushort Scale16_va { get; set; }

        [DataMember]
        public ushort Ramp1Amp { get; set; }
        [DataMember]
        public ushort Ramp2Amp { get; set; }
        [DataMember]
        public ushort Ramp3Amp { get; set; }

        /// <summary>
        /// The SOC values are decimal, while every other member is ushort, 0 to 65535.
        /// </summary>
        [DataMember]
        public decimal LimpSoc { get; set; }
        [DataMember]
        public decimal Ramp1Soc { get; set; }
        [DataMember]
        public decimal Ramp2Soc { get; set; }
        [DataMember]
        public decimal Ramp3Soc { get; set; }

        #endregion Properties
    }
}
