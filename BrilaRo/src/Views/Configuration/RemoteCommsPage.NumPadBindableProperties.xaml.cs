/*
 * Exposes the NumPad tab's charge settings as bindable properties on the page, and pushes each
 * changed value into the bound RemoteCommsPageViewModel. Data flows one way, from page to view
 * model. When a value changes, its propertyChanged callback checks the BindingContext and the
 * required view-model members, then writes to the matching member. Most targets are members of
 * RemoteCommsSetup, but IsEdit goes to the view model itself. The decimal amperage and voltage
 * properties also pass a GarlelioInputStyle range validator, so a value outside the range is
 * rejected by SetValue before any callback runs. Nothing here reads values back from the view
 * model.
 */
using BrilaRo.Resources.Styles;
using BrilaRo.ViewModels.Configuration;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;

namespace BrilaRo.Views.Configuration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RemoteCommsPage : PageBase
{
    #region NumPad Tab

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeLimp_AmpPropery = BindableProperty.Create(
           nameof(ChargeLimp_Amp),
           typeof(decimal),
           typeof(RemoteCommsPage),
           GarlelioInputStyle.DefaultMinimumAmperage,
           BindingMode.Default,
           GarlelioInputStyle.AmperageAcceptableRange,
           (bindable, _, newValue) =>
           {
               // Forwarding needs a RemoteCommsPageViewModel context with non-null
               // RemoteCommsSetup and ShowNumpadCommand. If either is missing, for example before
               // the BindingContext is assigned, the value stays only on the page. Nothing in this
               // file copies it across later.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null
                   && controlsPageViewModel.ShowNumpadCommand != null)
               {
                   // The cast holds because the property's return type is decimal, and only values
                   // accepted by AmperageAcceptableRange get this far.
                   controlsPageViewModel.RemoteCommsSetup.Charge_LimpAmp = (decimal)newValue;
               }
           });
    /// <summary>
    /// CLR wrapper for code and XAML. Setting a value equal to the current one raises no
    /// propertyChanged, so the setup is not rewritten.
    /// </summary>
    public decimal ChargeLimp_Amp
    {
        // Until something sets the property, this returns DefaultMinimumAmperage. The default
        // never fires the callback, so the setup keeps its own value.
        get => (decimal)GetValue(ChargeLimp_AmpPropery);
        set => SetValue(ChargeLimp_AmpPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeLimp_Scale16_ampPropery = BindableProperty.Create(
           nameof(ChargeLimp_Scale16_amp),
           typeof(ushort),
           typeof(RemoteCommsPage),
           default(ushort),
           BindingMode.Default,
           propertyChanged: (bindable, _, newValue) =>
           {
               // This ushort property has no validator, so any value from 0 to 65535 reaches the
               // setup. Assigning 0 while the value is still the default triggers nothing.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null
                   && controlsPageViewModel.ShowNumpadCommand != null)
               {
                   // The page property carries the Limp name, but the setup member written here is
                   // Charge_Scale16_amp.
                   controlsPageViewModel.RemoteCommsSetup.Charge_Scale16_amp = (ushort)newValue;
               }
           });
    /// <summary>
    /// Read and written through GetValue and SetValue, so XAML bindings and code share one stored
    /// value.
    /// </summary>
    public ushort ChargeLimp_Scale16_amp
    {
        get => (ushort)GetValue(ChargeLimp_Scale16_ampPropery);
        set => SetValue(ChargeLimp_Scale16_ampPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty IsEditPropery = BindableProperty.Create(
            nameof(IsEdit),
            typeof(bool),
            typeof(RemoteCommsPage),
            default(bool),
            BindingMode.Default,
            propertyChanged: (bindable, _, newValue) =>
            {
                // Only needs the view model as context. Unlike the charge values, it forwards even
                // while RemoteCommsSetup or ShowNumpadCommand is null.
                if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel)
                {
                    // Writes the flag onto the view model itself rather than onto the setup
                    // object.
                    controlsPageViewModel.IsEdit = (bool)newValue;
                }
            });
    /// <summary>
    /// Defaults to false. Binding false before any true value has been set leaves the view model's
    /// IsEdit untouched.
    /// </summary>
    public bool IsEdit
    {
        get => (bool)GetValue(IsEditPropery);
        set => SetValue(IsEditPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeNorm_VAPropery = BindableProperty.Create(
           nameof(ChargeNorm_VA),
           typeof(decimal),
           typeof(RemoteCommsPage),
           GarlelioInputStyle.DefaultMinimumAmperage,
           BindingMode.Default,
           GarlelioInputStyle.AmperageAcceptableRange,
           (bindable, _, newValue) =>
           {
               // Same guard as the other charge values. This volt-ampere value uses the amperage
               // default and AmperageAcceptableRange, not the voltage ones.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null
                   && controlsPageViewModel.ShowNumpadCommand != null)
               {
                   // Only values accepted by the amperage range validator arrive here.
                   controlsPageViewModel.RemoteCommsSetup.Charge_NormVA = (decimal)newValue;
               }
           });
    /// <summary>
    /// Wrapper for ChargeNorm_VAPropery.
    /// </summary>
    public decimal ChargeNorm_VA
    {
        get => (decimal)GetValue(ChargeNorm_VAPropery);
        set => SetValue(ChargeNorm_VAPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeLimp_VAPropery = BindableProperty.Create(
           nameof(ChargeLimp_VA),
           typeof(decimal),
           typeof(RemoteCommsPage),
           GarlelioInputStyle.DefaultMinimumAmperage,
           BindingMode.Default,
           GarlelioInputStyle.AmperageAcceptableRange,
           (bindable, _, newValue) =>
           {
               // Forwards only when both the setup and ShowNumpadCommand exist on the bound view
               // model.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null
                   && controlsPageViewModel.ShowNumpadCommand != null)
               {
                   // Stored as Charge_LimpVA on the setup, also checked against the amperage
                   // range.
                   controlsPageViewModel.RemoteCommsSetup.Charge_LimpVA = (decimal)newValue;
               }
           });
    /// <summary>
    /// Wrapper for ChargeLimp_VAPropery.
    /// </summary>
    public decimal ChargeLimp_VA
    {
        get => (decimal)GetValue(ChargeLimp_VAPropery);
        set => SetValue(ChargeLimp_VAPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeLimp_Scale16_vaPropery = BindableProperty.Create(
           nameof(ChargeLimp_Scale16_va),
           typeof(ushort),
           typeof(RemoteCommsPage),
           default(ushort),
           BindingMode.Default,
           propertyChanged: (bindable, _, newValue) =>
           {
               // Like ChargeLimp_Scale16_amp, this ushort has no range validator and defaults to
               // 0.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null
                   && controlsPageViewModel.ShowNumpadCommand != null)
               {
                   // Writes Charge_Scale16_va on the setup, without the Limp part of the page
                   // property's name.
                   controlsPageViewModel.RemoteCommsSetup.Charge_Scale16_va = (ushort)newValue;
               }
           });
    /// <summary>
    /// Wrapper for ChargeLimp_Scale16_vaPropery.
    /// </summary>
    public ushort ChargeLimp_Scale16_va
    {
        get => (ushort)GetValue(ChargeLimp_Scale16_vaPropery);
        set => SetValue(ChargeLimp_Scale16_vaPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty RemoteTemplatePropery = BindableProperty.Create(
            nameof(RemoteTemplate),
            typeof(RemoteTemplateOptions),
            typeof(RemoteCommsPage),
            default(RemoteTemplateOptions),
            BindingMode.Default,
            propertyChanged: (bindable, _, newValue) =>
            {
                // Checks only the view model and RemoteCommsSetup, not ShowNumpadCommand, so the
                // template choice forwards whenever a setup exists.
                if (bindable is RemoteCommsPage controls
                    && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                    && controlsPageViewModel.RemoteCommsSetup != null)
                {
                    // The default is the enum's zero value. Since the callback fires only on a
                    // change, binding that same value first does not overwrite the setup's
                    // RemoteTemplate.
                    controlsPageViewModel.RemoteCommsSetup.RemoteTemplate = (RemoteTemplateOptions)newValue;
                }
            });
    /// <summary>
    /// Wrapper for RemoteTemplatePropery.
    /// </summary>
    public RemoteTemplateOptions RemoteTemplate
    {
        get => (RemoteTemplateOptions)GetValue(RemoteTemplatePropery);
        set => SetValue(RemoteTemplatePropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeNorm_VoltPropery = BindableProperty.Create(
           nameof(ChargeNorm_Volt),
           typeof(decimal),
           typeof(RemoteCommsPage),
           GarlelioInputStyle.DefaultMinimumVoltage,
           BindingMode.Default,
           GarlelioInputStyle.VoltageAcceptableRange,
           (bindable, _, newValue) =>
           {
               // Voltage properties use DefaultMinimumVoltage and VoltageAcceptableRange instead
               // of the amperage pair, so their accepted range differs from the current values
               // above.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null
                   && controlsPageViewModel.ShowNumpadCommand != null)
               {
                   // Only values passing VoltageAcceptableRange reach Charge_NormVolt.
                   controlsPageViewModel.RemoteCommsSetup.Charge_NormVolt = (decimal)newValue;
               }
           });
    /// <summary>
    /// Wrapper for ChargeNorm_VoltPropery.
    /// </summary>
    public decimal ChargeNorm_Volt
    {
        get => (decimal)GetValue(ChargeNorm_VoltPropery);
        set => SetValue(ChargeNorm_VoltPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeLimp_VoltPropery = BindableProperty.Create(
            nameof(ChargeLimp_Volt),
            typeof(decimal),
            typeof(RemoteCommsPage),
            GarlelioInputStyle.DefaultMinimumVoltage,
            BindingMode.Default,
            GarlelioInputStyle.VoltageAcceptableRange,
            propertyChanged: (bindable, _, newValue) =>
            {
                // Forwards only with a bound view model whose setup and ShowNumpadCommand are both
                // non-null.
                if (bindable is RemoteCommsPage controls
                    && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                    && controlsPageViewModel.RemoteCommsSetup != null
                    && controlsPageViewModel.ShowNumpadCommand != null)
                {
                    // Only values passing VoltageAcceptableRange reach Charge_LimpVolt.
                    controlsPageViewModel.RemoteCommsSetup.Charge_LimpVolt = (decimal)newValue;
                }
            });
    /// <summary>
    /// Wrapper for ChargeLimp_VoltPropery.
    /// </summary>
    public decimal ChargeLimp_Volt
    {
        get => (decimal)GetValue(ChargeLimp_VoltPropery);
        set => SetValue(ChargeLimp_VoltPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeNorm_AmpPropery = BindableProperty.Create(
           nameof(ChargeNorm_Amp),
           typeof(decimal),
           typeof(RemoteCommsPage),
           GarlelioInputStyle.DefaultMinimumAmperage,
           BindingMode.Default,
           GarlelioInputStyle.AmperageAcceptableRange,
           (bindable, _, newValue) =>
           {
               // Same guard as ChargeLimp_Amp: setup and ShowNumpadCommand must both be present.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null
                   && controlsPageViewModel.ShowNumpadCommand != null)
               {
                   // Copies the validated value into Charge_NormAmp.
                   controlsPageViewModel.RemoteCommsSetup.Charge_NormAmp = (decimal)newValue;
               }
           });
    /// <summary>
    /// Wrapper for ChargeNorm_AmpPropery.
    /// </summary>
    public decimal ChargeNorm_Amp
    {
        get => (decimal)GetValue(ChargeNorm_AmpPropery);
        set => SetValue(ChargeNorm_AmpPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeRamp3_AmpPropery = BindableProperty.Create(
           nameof(ChargeRamp3_Amp),
           typeof(decimal),
           typeof(RemoteCommsPage),
           GarlelioInputStyle.DefaultMinimumAmperage,
           BindingMode.Default,
           GarlelioInputStyle.AmperageAcceptableRange,
           (bindable, _, newValue) =>
           {
               // Requires setup and ShowNumpadCommand. A change made before both exist is not
               // applied to the setup.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null
                   && controlsPageViewModel.ShowNumpadCommand != null)
               {
                   // Copies the validated value into Charge_Ramp3Amp.
                   controlsPageViewModel.RemoteCommsSetup.Charge_Ramp3Amp = (decimal)newValue;
               }
           });
    /// <summary>
    /// Wrapper for ChargeRamp3_AmpPropery.
    /// </summary>
    public decimal ChargeRamp3_Amp
    {
        get => (decimal)GetValue(ChargeRamp3_AmpPropery);
        set => SetValue(ChargeRamp3_AmpPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeRamp2_AmpPropery = BindableProperty.Create(
           nameof(ChargeRamp2_Amp),
           typeof(decimal),
           typeof(RemoteCommsPage),
           GarlelioInputStyle.DefaultMinimumAmperage,
           BindingMode.Default,
           GarlelioInputStyle.AmperageAcceptableRange,
           (bindable, _, newValue) =>
           {
               // Requires setup and ShowNumpadCommand, the same as Ramp3.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null
                   && controlsPageViewModel.ShowNumpadCommand != null)
               {
                   // Copies the validated value into Charge_Ramp2Amp.
                   controlsPageViewModel.RemoteCommsSetup.Charge_Ramp2Amp = (decimal)newValue;
               }
           });
    /// <summary>
    /// Wrapper for ChargeRamp2_AmpPropery.
    /// </summary>
    public decimal ChargeRamp2_Amp
    {
        get => (decimal)GetValue(ChargeRamp2_AmpPropery);
        set => SetValue(ChargeRamp2_AmpPropery, value);
    }

    /// <summary>
    /// data binding onto view model
    /// </summary>
    public static readonly BindableProperty ChargeRamp1_AmpPropery = BindableProperty.Create(
           nameof(ChargeRamp1_Amp),
           typeof(decimal),
           typeof(RemoteCommsPage),
           GarlelioInputStyle.DefaultMinimumAmperage,
           BindingMode.Default,
           GarlelioInputStyle.AmperageAcceptableRange,
           (bindable, _, newValue) =>
           {
               // Unlike Ramp2 and Ramp3, this callback checks only the view model and
               // RemoteCommsSetup. It forwards even when ShowNumpadCommand is null.
               if (bindable is RemoteCommsPage controls
                   && controls.BindingContext is RemoteCommsPageViewModel controlsPageViewModel
                   && controlsPageViewModel.RemoteCommsSetup != null)
               {
                   // Copies the validated value into Charge_Ramp1Amp.
                   controlsPageViewModel.RemoteCommsSetup.Charge_Ramp1Amp = (decimal)newValue;
               }
           });
    /// <summary>
    /// Wrapper for ChargeRamp1_AmpPropery. An out-of-range value set here is rejected by SetValue,
    /// and the callback does not run.
    /// </summary>
    public decimal ChargeRamp1_Amp
    {
        get => (decimal)GetValue(ChargeRamp1_AmpPropery);
        set => SetValue(ChargeRamp1_AmpPropery, value);
    }

    #endregion NumPad Tab
}
