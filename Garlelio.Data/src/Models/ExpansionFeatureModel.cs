/*
 * Holds a selectable feature whose choices are the members of an enum type, paired with strings
 * from EnumHelper. The constructor fills Templates and preselects the entry whose key prints as
 * "None". SetFeature looks up an option in ExpansionTemplates to set visibility and label.
 * GetValue returns the selected key only while the feature is visible and falls back to the "None"
 * key otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Garlelio.Core.ToolkitBase.Data.Types;
using ReactiveUI;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Data.Models;

public class ExpansionFeatureModel<enumType> : ReactiveObject
    where enumType : new()
{
    private Dictionary<ExtensionTemplateOptions, string> _expansionTemplates = new Dictionary<ExtensionTemplateOptions, string>();

    private bool _isVisible;
    private bool _isChecked;
    private string _defaultLabel = "";
    private string _label = "";
    private string _text = "";
    private Dictionary<enumType, string> _templates = new Dictionary<enumType, string>();

    private KeyValuePair<enumType, string> _selected;

    public ExpansionFeatureModel()
    {
        Templates = EnumHelper.ToDictionary<enumType>(typeof(enumType));
        // If no member prints as "None", FirstOrDefault yields a default pair, so Selected holds a
        // default key and null text.
        Selected = Templates.FirstOrDefault(x => x.Key?.ToString() == "None");
    }

    public Dictionary<ExtensionTemplateOptions, string> ExpansionTemplates { get => _expansionTemplates; set => this.RaiseAndSetIfChanged(ref _expansionTemplates, value); }
    public bool IsVisible { get => _isVisible; private set => this.RaiseAndSetIfChanged(ref _isVisible, value); }
    public bool IsChecked { get => _isChecked; set => this.RaiseAndSetIfChanged(ref _isChecked, value); }
    public string DefaultLabel { get => _defaultLabel; set => this.RaiseAndSetIfChanged(ref _defaultLabel, value); }
    public string Label { get => _label; set => this.RaiseAndSetIfChanged(ref _label, value); }
    public string Text { get => _text; set => this.RaiseAndSetIfChanged(ref _text, value); }
    public Dictionary<enumType, string> Templates { get => _templates; private set => this.RaiseAndSetIfChanged(ref _templates, value); }

    public KeyValuePair<enumType, string> Selected { get => _selected; set => this.RaiseAndSetIfChanged(ref _selected, value); }

    public void SetFeature(ExtensionTemplateOptions options, bool overrideVisible = false)
    {
        // Resetting first means an option absent from ExpansionTemplates leaves the feature hidden
        // with an empty label.
        IsVisible = false;
        Label = string.Empty;
        if (ExpansionTemplates.TryGetValue(options, out var label))
        {
            // The None option shows only when overrideVisible is set. A null or empty template
            // string falls back to DefaultLabel.
            IsVisible = options != ExtensionTemplateOptions.None || overrideVisible;
            Label = string.IsNullOrEmpty(label) ? DefaultLabel : label;
        }
    }

    public enumType GetValue()
    {
        // When hidden, the user's selection is ignored, and the result is default(enumType) if no
        // member prints as "None".
        return IsVisible ? Selected.Key : Templates.FirstOrDefault(x => x.Key?.ToString() == "None").Key;
    }

}
