/*
 * Holds the four flags that choose which optional steps WizardAfterSetupTx runs, with Copy to move
 * them between instances.
 */
namespace Garlelio.Core.Communication.Broker.AsyncTx
{
    public class WizardAfterSchema
    {
        public bool FactoryPreload { get; set; }
        public bool WifiForget { get; set; }
        public bool ReconnectToUsb { get; set; }
        public bool MqttDisable { get; set; }

        public void Copy(WizardAfterSchema source)
        {
            Copy(this, source);
        }

        /// <summary>
        /// Copies all four flags one by one; a null target or source throws NullReferenceException.
        /// </summary>
        public static void Copy(WizardAfterSchema target, WizardAfterSchema source)
        {
            target.FactoryPreload = source.FactoryPreload;
            target.ReconnectToUsb = source.ReconnectToUsb;
            target.WifiForget = source.WifiForget;
            target.MqttDisable = source.MqttDisable;
        }
    }
}
