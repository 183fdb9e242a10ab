/*
 * Holds the three flags copied into WizardPrelimSetupTx's Setup at the start of each run.
 */
namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class WizardPrelimSchema
    {
        public bool FactoryPreload { get; set; }
        public bool WifiJoin { get; set; }
        public bool SetTime { get; set; }

        public void Copy(WizardPrelimSchema source)
        {
            Copy(this, source);
        }

        /// <summary>
        /// Copies each flag; a null target or source throws NullReferenceException.
        /// </summary>
        public static void Copy(WizardPrelimSchema target, WizardPrelimSchema source)
        {
            target.FactoryPreload = source.FactoryPreload;
            target.WifiJoin = source.WifiJoin;
            target.SetTime = source.SetTime;
        }
    }
}
