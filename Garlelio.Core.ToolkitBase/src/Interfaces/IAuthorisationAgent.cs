/*
 * Contract for checking and changing authorisation. Two settable flags cover factory auth and
 * skipping verification, a few checks return bool, and several Verify and Wait methods return
 * nothing.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces;

public interface IAuthorisationAgent {

    bool IsFactoryAuth { get; set; }
    bool SkipVerification { get; set; }

    bool VerifyFactory(decimal value);
    bool ShowVerificationDialog();
    void TransmitModifyAuth(string value);

    bool InTechnicianMode();
    bool VerifiedTechAuth();
    /// <summary>
    /// These return void, so an implementation signals a refusal in some other way than a return
    /// value.
    /// </summary>
    void VerifyTxAllowed();
    void VerifyUsb();
    void VerifyTxInSetup();
    void WaitForTechAuth();

}
