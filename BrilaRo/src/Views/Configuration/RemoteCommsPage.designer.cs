namespace BrilaRo.Views.Configuration {
    /// <summary>
    /// RemoteCommsPage
    /// </summary>
    public partial class RemoteCommsPage : global::BrilaRo.Views.PageBase {
        
        private static (bool IsEdit, bool HasValueObj) _row_BatteryParametersSection0_editclick0_setter_0002(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.IsEdit, true);
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection0_editclick0_setter_0002(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, bool value) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                _self.IsEdit = value;
                return;
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection0_editclick0_getter_0004(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters1_Charge_NormAmt_setter_0002(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_NormAmp, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_ChargeParameters1_Charge_NormAmt_setter_0002(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_NormAmp = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters1_Charge_NormAmt_getter_0004(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters1_Charge_NormAmt_getter_0006(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters1_Charge_NormAmt_setter_0008(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters1_Charge_NormAmt_getter_000A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Amt_setter_0012(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp3Amp, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Amt_setter_0012(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp3Amp = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Amt_getter_0014(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Amt_getter_0016(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Amt_setter_0018(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Amt_getter_001A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Amt_setter_0022(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp2Amp, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Amt_setter_0022(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp2Amp = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Amt_getter_0024(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Amt_getter_0026(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Amt_setter_0028(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Amt_getter_002A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Amt_setter_0032(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp1Amp, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Amt_setter_0032(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp1Amp = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Amt_getter_0034(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Amt_getter_0036(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Amt_setter_0038(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Amt_getter_003A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpAmt_setter_0042(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_LimpAmp, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpAmt_setter_0042(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_LimpAmp = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpAmt_getter_0044(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpAmt_getter_0046(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpAmt_setter_0048(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpAmt_getter_004A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Soc_setter_0052(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp3Soc, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Soc_setter_0052(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp3Soc = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Soc_getter_0054(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Soc_getter_0056(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Soc_setter_0058(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters2_Charge_Ramp3Soc_getter_005A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Soc_setter_0062(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp2Soc, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Soc_setter_0062(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp2Soc = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Soc_getter_0064(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Soc_getter_0066(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Soc_setter_0068(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters3_Charge_Ramp2Soc_getter_006A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Soc_setter_0072(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp1Soc, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Soc_setter_0072(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_Ramp1Soc = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Soc_getter_0074(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Soc_getter_0076(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Soc_setter_0078(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters4_Charge_Ramp1Soc_getter_007A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpSoc_setter_0082(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_LimpSoc, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpSoc_setter_0082(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_LimpSoc = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpSoc_getter_0084(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_ChargeParameters5_Charge_LimpSoc_getter_0086(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::Garlelio.Core.ToolkitBase.Data.Types.Enums.RemoteTemplateOptions Value, bool HasValueObj) _row_BatteryParametersSection2_RemoteTemplate_setter_0092(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).RemoteTemplate, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection2_RemoteTemplate_setter_0092(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, global::Garlelio.Core.ToolkitBase.Data.Types.Enums.RemoteTemplateOptions value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).RemoteTemplate = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection2_RemoteTemplate_getter_0094(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection2_RemoteTemplate_getter_0096(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection2_RemoteTemplate_setter_0098(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection2_RemoteTemplate_getter_009A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (bool IsEdit, bool HasValueObj) _row_BatteryParametersSection2_RemoteTemplate_getter_009D(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.IsEdit, true);
            }
            return default;
        }
        
        private static void _row_BatteryTopPageSection0_editclick0_setter_0002(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, bool value) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                _self.IsEdit = value;
                return;
            }
            return;
        }
        
        private static object? _row_BatteryTopPageSection0_editclick0_getter_0004(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_RCCParameters2_Charge_NormVlt_setter_0002(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_NormVolt, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_RCCParameters2_Charge_NormVlt_setter_0002(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_NormVolt = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_RCCParameters2_Charge_NormVlt_getter_0004(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_RCCParameters2_Charge_NormVlt_getter_0006(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_RCCParameters2_Charge_NormVlt_setter_0008(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_RCCParameters2_Charge_NormVlt_getter_000A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (decimal Value, bool HasValueObj) _row_BatteryParametersSection1_RCCParameters3_Charge_LimpVlt_setter_0012(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    return (((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_LimpVolt, true);
                }
            }
            return default;
        }
        
        private static void _row_BatteryParametersSection1_RCCParameters3_Charge_LimpVlt_setter_0012(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self, decimal value) {
            object result = _self;
            if ((_self != null)) {
                result = _self.RemoteCommsSetup;
                if ((result != null)) {
                    ((global::Garlelio.Data.Models.RemoteCommsSetupModel)(result)).Charge_LimpVolt = value;
                    return;
                }
            }
            return;
        }
        
        private static object? _row_BatteryParametersSection1_RCCParameters3_Charge_LimpVlt_getter_0014(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static object? _row_BatteryParametersSection1_RCCParameters3_Charge_LimpVlt_getter_0016(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self.RemoteCommsSetup;
            return result;
        }
        
        private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand<global::Garlelio.Data.Models.NumPadListType> ShowNumpadCommand, bool HasValueObj) _row_BatteryParametersSection1_RCCParameters3_Charge_LimpVlt_setter_0018(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.ShowNumpadCommand, true);
            }
            return default;
        }
        
        private static object? _row_BatteryParametersSection1_RCCParameters3_Charge_LimpVlt_getter_001A(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            object result = _self;
            return result;
        }
        
        private static (bool IsEdit, bool HasValueObj) _row_BatteryParametersSection1_RCCParameters3_Charge_LimpVlt_getter_001D(global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel _self) {
            global::BrilaRo.ViewModels.Configuration.RemoteCommsPageViewModel result = _self;
            if ((_self != null)) {
                return (_self.IsEdit, true);
            }
            return default;
        }
    }
}
