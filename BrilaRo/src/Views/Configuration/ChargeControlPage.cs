/*
 * Static helpers connect elements of the charge control page markup to a
 * ChargeControlPageViewModel, with each group of helpers tied to one markup line through its #line
 * directive. A group usually has a getter that returns the current value plus a flag saying
 * whether the whole property path resolved. Some groups also have a setter that writes an edited
 * value back only when every link of the path is non-null. Accessors that return object give the
 * successive steps of the path: the view model, then ControlCharge, then Setup or Status. No state
 * is kept between calls, but the step accessors assume that the earlier steps are already
 * non-null.
 */
namespace BrilaRo.Views.Configuration;
public partial class ChargeControlPage : global::BrilaRo.Views.PageBase {

/// <summary>
/// Writes the IsEdit flag back to the view model, and does nothing if the view model is null. The
/// #line directive above each body makes diagnostics and debugger stepping point to the given line
/// of ChargeControlPage.xaml instead of this file.
/// </summary>
private static void brf(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel @a, bool @b) {
#line 263 "Views/Configuration/ChargeControlPage.xaml"
if (a != null) a.IsEdit = b;
}

private static object brg(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 263 "Views/Configuration/ChargeControlPage.xaml"
    return a;
}

/// <summary>
/// Reads Setup.MonitorCellVoltHi through null-conditional access, and the second item separates a
/// real false from a broken path. With ControlCharge null the result is (false, false), while a
/// Setup whose flag is set gives (true, true).
/// </summary>
private static (bool, bool) brh(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 263 "Views/Configuration/ChargeControlPage.xaml"
    var setup = a?.ControlCharge?.Setup;
    return setup == null ? default : (setup.MonitorCellVoltHi, true);
}

/// <summary>
/// Setter for MonitorCellVoltHi that silently drops the value when the view model, ControlCharge or
/// Setup is null.
/// </summary>
private static void bri(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 145 "Views/Configuration/ChargeControlPage.xaml"
var setup = a?.ControlCharge?.Setup;
if (setup != null) setup.MonitorCellVoltHi = b;
}

private static object brj(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 145 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

/// <summary>
/// Uses plain member access, unlike the getters and setters, so it must only be called with a
/// non-null view model or a NullReferenceException is thrown.
/// </summary>
private static object brk(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 145 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Third step of the path, which requires both the view model and ControlCharge to be non-null.
/// </summary>
private static object brl(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 145 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge.Setup;
}

/// <summary>
/// Reads Status.hasCellVoltPause and falls back to (false, false) when the view model,
/// ControlCharge or Status is missing.
/// </summary>
private static (bool, bool) brm(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 149 "Views/Configuration/ChargeControlPage.xaml"
    var status = a?.ControlCharge?.Status;
    return status == null ? default : (status.hasCellVoltPause, true);
}

/// <summary>
/// Write-back for hasCellVoltPause, which goes through Status, so it depends on Status being
/// present and not on Setup.
/// </summary>
private static void brn(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 101 "Views/Configuration/ChargeControlPage.xaml"
var status = a?.ControlCharge?.Status;
if (status != null) status.hasCellVoltPause = b;
}

private static object bro(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 101 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

/// <summary>
/// ControlCharge step, which requires a non-null view model.
/// </summary>
private static object brp(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 101 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Status step, which requires both the view model and ControlCharge to be non-null.
/// </summary>
private static object brq(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 101 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge.Status;
}

/// <summary>
/// HighlightCellVoltRecover sits directly on ControlCharge, so only two links can be null, and
/// either one yields (false, false).
/// </summary>
private static (bool, bool) brr(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 105 "Views/Configuration/ChargeControlPage.xaml"
    var charge = a?.ControlCharge;
    return charge == null ? default : (charge.HighlightCellVoltRecover, true);
}

/// <summary>
/// Skips the write of HighlightCellVoltRecover when the view model or ControlCharge is null.
/// </summary>
private static void brs(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 105 "Views/Configuration/ChargeControlPage.xaml"
var charge = a?.ControlCharge;
if (charge != null) charge.HighlightCellVoltRecover = b;
}

private static object brt(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 105 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

private static object bru(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 105 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Supplies ShowNumpadCommand, a command that takes a NumPadListType argument. A null view model
/// gives (null, false), while a present view model whose command is null gives (null, true). The
/// command is only read and has no setter.
/// </summary>
private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType>, bool) brv(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 161 "Views/Configuration/ChargeControlPage.xaml"
    if (a == null) return default;
    return (a.ShowNumpadCommand, true);
}

private static object brw(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 161 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

/// <summary>
/// Reads EditCellVoltResume from ControlCharge and returns (false, false) when either link is null.
/// </summary>
private static (bool, bool) brx(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 131 "Views/Configuration/ChargeControlPage.xaml"
    var charge = a?.ControlCharge;
    return charge == null ? default : (charge.EditCellVoltResume, true);
}

/// <summary>
/// Writes EditCellVoltResume only when both the view model and ControlCharge exist.
/// </summary>
private static void bry(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 131 "Views/Configuration/ChargeControlPage.xaml"
var charge = a?.ControlCharge;
if (charge != null) charge.EditCellVoltResume = b;
}

private static object brz(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 131 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

private static object bsa(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 131 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Decimal getter whose fallback is (0, false), so a genuine 0 V setting is told apart only by the
/// flag. Example: Setup.CellVoltResume of 3.45 gives (3.45, true), and a missing Setup gives (0,
/// false).
/// </summary>
private static (decimal, bool) bsb(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 133 "Views/Configuration/ChargeControlPage.xaml"
    var setup = a?.ControlCharge?.Setup;
    return setup == null ? default : (setup.CellVoltResume, true);
}

/// <summary>
/// Passes the decimal through unchanged, and nothing here clamps or rounds it, so 3.456 reaches
/// CellVoltResume as it is.
/// </summary>
private static void bsc(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, decimal b) {
#line 133 "Views/Configuration/ChargeControlPage.xaml"
var setup = a?.ControlCharge?.Setup;
if (setup != null) setup.CellVoltResume = b;
}

private static object bsd(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 133 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

/// <summary>
/// ControlCharge step, which assumes a non-null view model.
/// </summary>
private static object bse(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 133 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Setup step, which requires both the view model and ControlCharge to be non-null.
/// </summary>
private static object bsf(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 133 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge.Setup;
}

private static (bool, bool) bsg(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 123 "Views/Configuration/ChargeControlPage.xaml"
    if (a == null) return default;
    return (a.IsEdit, true);
}

private static void bsh(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 123 "Views/Configuration/ChargeControlPage.xaml"
if (a != null) a.IsEdit = b;
}

private static object bsi(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 123 "Views/Configuration/ChargeControlPage.xaml"
    return a;
}

/// <summary>
/// Reads MonitorCellVoltRecover from ControlCharge and returns (false, false) if either link is
/// null.
/// </summary>
private static (bool, bool) bsj(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 79 "Views/Configuration/ChargeControlPage.xaml"
    var charge = a?.ControlCharge;
    return charge == null ? default : (charge.MonitorCellVoltRecover, true);
}

/// <summary>
/// Writes MonitorCellVoltRecover and drops the value when the path is broken.
/// </summary>
private static void bsk(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 79 "Views/Configuration/ChargeControlPage.xaml"
var charge = a?.ControlCharge;
if (charge != null) charge.MonitorCellVoltRecover = b;
}

private static object bsl(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 79 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

private static object bsm(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 79 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Reads Status.hasCellVoltLimPower using the same three-link null fallback as the other Status
/// getters.
/// </summary>
private static (bool, bool) bsn(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 50 "Views/Configuration/ChargeControlPage.xaml"
    var status = a?.ControlCharge?.Status;
    return status == null ? default : (status.hasCellVoltLimPower, true);
}

/// <summary>
/// Writes hasCellVoltLimPower only when Status is reachable.
/// </summary>
private static void bso(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 50 "Views/Configuration/ChargeControlPage.xaml"
var status = a?.ControlCharge?.Status;
if (status != null) status.hasCellVoltLimPower = b;
}

private static object bsp(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 50 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

/// <summary>
/// ControlCharge step, which requires a non-null view model.
/// </summary>
private static object bsq(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 50 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Status step, which requires both the view model and ControlCharge to be non-null.
/// </summary>
private static object bsr(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 50 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge.Status;
}

/// <summary>
/// Reads HighlightCellVoltLowPower directly from ControlCharge.
/// </summary>
private static (bool, bool) bss(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 54 "Views/Configuration/ChargeControlPage.xaml"
    var charge = a?.ControlCharge;
    return charge == null ? default : (charge.HighlightCellVoltLowPower, true);
}

/// <summary>
/// Setter for HighlightCellVoltLowPower that does nothing when the view model or ControlCharge is
/// null.
/// </summary>
private static void bst(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 54 "Views/Configuration/ChargeControlPage.xaml"
var charge = a?.ControlCharge;
if (charge != null) charge.HighlightCellVoltLowPower = b;
}

private static object bsu(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 54 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

private static object bsv(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 54 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType>, bool) bsw(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 72 "Views/Configuration/ChargeControlPage.xaml"
    if (a == null) return default;
    return (a.ShowNumpadCommand, true);
}

private static object bsx(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 72 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

/// <summary>
/// Reads EditLimpPower from ControlCharge and returns (false, false) on a broken path.
/// </summary>
private static (bool, bool) bsy(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 42 "Views/Configuration/ChargeControlPage.xaml"
    var charge = a?.ControlCharge;
    return charge == null ? default : (charge.EditLimpPower, true);
}

/// <summary>
/// Writes EditLimpPower only when both links are present.
/// </summary>
private static void bsz(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 42 "Views/Configuration/ChargeControlPage.xaml"
var charge = a?.ControlCharge;
if (charge != null) charge.EditLimpPower = b;
}

private static object bta(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 42 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

private static object btb(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 42 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Decimal getter for Setup.CellVoltLimPower, where a missing link gives (0, false) and a stored 0
/// gives (0, true).
/// </summary>
private static (decimal, bool) btc(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 44 "Views/Configuration/ChargeControlPage.xaml"
    var setup = a?.ControlCharge?.Setup;
    return setup == null ? default : (setup.CellVoltLimPower, true);
}

/// <summary>
/// Hands the decimal to CellVoltLimPower without any clamping or rounding here.
/// </summary>
private static void btd(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, decimal b) {
#line 44 "Views/Configuration/ChargeControlPage.xaml"
var setup = a?.ControlCharge?.Setup;
if (setup != null) setup.CellVoltLimPower = b;
}

private static object bte(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 44 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

/// <summary>
/// ControlCharge step, which assumes a non-null view model.
/// </summary>
private static object btf(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 44 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Setup step, which requires both the view model and ControlCharge to be non-null.
/// </summary>
private static object btg(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 44 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge.Setup;
}

private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType>, bool) bth(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 150 "Views/Configuration/ChargeControlPage.xaml"
    if (a == null) return default;
    return (a.ShowNumpadCommand, true);
}

private static object bti(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 150 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

private static (bool, bool) btj(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 112 "Views/Configuration/ChargeControlPage.xaml"
    if (a == null) return default;
    return (a.IsEdit, true);
}

private static void btk(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 112 "Views/Configuration/ChargeControlPage.xaml"
if (a != null) a.IsEdit = b;
}

private static object btl(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 112 "Views/Configuration/ChargeControlPage.xaml"
    return a;
}

/// <summary>
/// Decimal getter for Setup.InitalBypassVolt, where (0, false) marks an unresolved path rather than
/// a 0 setting.
/// </summary>
private static (decimal, bool) btm(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 190 "Views/Configuration/ChargeControlPage.xaml"
    var setup = a?.ControlCharge?.Setup;
    return setup == null ? default : (setup.InitalBypassVolt, true);
}

/// <summary>
/// Writes InitalBypassVolt as given and skips the write when Setup cannot be reached.
/// </summary>
private static void btn(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, decimal b) {
#line 190 "Views/Configuration/ChargeControlPage.xaml"
var setup = a?.ControlCharge?.Setup;
if (setup != null) setup.InitalBypassVolt = b;
}

private static object bto(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 190 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

private static object btp(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 190 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Setup step, which requires both the view model and ControlCharge to be non-null.
/// </summary>
private static object btq(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 190 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge.Setup;
}

/// <summary>
/// String getter for MaxVolt, the only string path among these helpers. The fallback is (null,
/// false), so a present ControlCharge with a null MaxVolt gives (null, true) instead.
/// </summary>
private static (string, bool) btr(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 202 "Views/Configuration/ChargeControlPage.xaml"
    var charge = a?.ControlCharge;
    return charge == null ? default : (charge.MaxVolt, true);
}

/// <summary>
/// Writes the string unchanged, including null or empty, whenever ControlCharge exists.
/// </summary>
private static void bts(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, string b) {
#line 202 "Views/Configuration/ChargeControlPage.xaml"
var charge = a?.ControlCharge;
if (charge != null) charge.MaxVolt = b;
}

private static object btt(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 202 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

private static object btu(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 202 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

private static (bool, bool) btv(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 201 "Views/Configuration/ChargeControlPage.xaml"
    if (a == null) return default;
    return (a.IsEdit, true);
}

private static void btw(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 201 "Views/Configuration/ChargeControlPage.xaml"
if (a != null) a.IsEdit = b;
}

private static object btx(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 201 "Views/Configuration/ChargeControlPage.xaml"
    return a;
}

/// <summary>
/// Reads Setup.AllowBypassCellVolt and returns (false, false) if the view model, ControlCharge or
/// Setup is null.
/// </summary>
private static (bool, bool) bty(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 183 "Views/Configuration/ChargeControlPage.xaml"
    var setup = a?.ControlCharge?.Setup;
    return setup == null ? default : (setup.AllowBypassCellVolt, true);
}

/// <summary>
/// Writes AllowBypassCellVolt only when all three links are present.
/// </summary>
private static void btz(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 183 "Views/Configuration/ChargeControlPage.xaml"
var setup = a?.ControlCharge?.Setup;
if (setup != null) setup.AllowBypassCellVolt = b;
}

private static object bua(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 183 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

/// <summary>
/// ControlCharge step, which assumes a non-null view model.
/// </summary>
private static object bub(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 183 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Setup step, which requires both the view model and ControlCharge to be non-null.
/// </summary>
private static object buc(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 183 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge.Setup;
}

/// <summary>
/// Reads Status.hasCellsAboveInitalBypass and falls back to (false, false) on any null link.
/// </summary>
private static (bool, bool) bud(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 173 "Views/Configuration/ChargeControlPage.xaml"
    var status = a?.ControlCharge?.Status;
    return status == null ? default : (status.hasCellsAboveInitalBypass, true);
}

/// <summary>
/// Write-back for hasCellsAboveInitalBypass through Status.
/// </summary>
private static void bue(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a, bool b) {
#line 173 "Views/Configuration/ChargeControlPage.xaml"
var status = a?.ControlCharge?.Status;
if (status != null) status.hasCellsAboveInitalBypass = b;
}

private static object buf(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 173 "Views/Configuration/ChargeControlPage.xaml"
return a;
}

private static object bug(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 173 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge;
}

/// <summary>
/// Status step, which requires both the view model and ControlCharge to be non-null.
/// </summary>
private static object buh(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 173 "Views/Configuration/ChargeControlPage.xaml"
return a.ControlCharge.Status;
}

private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType>, bool) bui(global::BrilaRo.ViewModels.Configuration.ChargeControlPageViewModel a) {
#line 211 "Views/Configuration/ChargeControlPage.xaml"
    if (a == null) return default;
    return (a.ShowNumpadCommand, true);
}
}
