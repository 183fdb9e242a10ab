namespace BrilaRo.Resources;

/// <summary>
/// XAML text by resource name ({res:Translate Title_DeviceList}): the localized string, or the name
/// itself when the resources have no such entry.
/// </summary>
[ContentProperty(nameof(Key))]
public class TranslateExtension : IMarkupExtension<string>
{
    public string Key { get; set; }

    public string ProvideValue(IServiceProvider serviceProvider) =>
        string.IsNullOrEmpty(Key) ? string.Empty : AppResources.ResourceManager.GetString(Key, AppResources.Culture) ?? Key;

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
}
