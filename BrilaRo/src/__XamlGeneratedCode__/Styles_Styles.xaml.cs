/*
 * Holds compiled XAML that builds the visual tree for a Border template. LoadDataTemplate creates
 * a Border with a ContentPresenter as its content. It sets the Border's Style by resolving a
 * StaticResource key through a service provider it assembles. parentValues must be assigned before
 * LoadDataTemplate runs, because the lookup searches the chain built from it.
 */
using System.Linq;

namespace __XamlGeneratedCode__
{
    [Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class __Type2E638D0326550A74 : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed class BorderGlassTemplate
        {
            /// <summary>
            /// The Border's ancestors, searched after the Border itself when resolving the style
            /// key. Concat rejects a null source, so this must not be null.
            /// </summary>
            internal object[] parentValues;
            internal __Type2E638D0326550A74 root;

            public BorderGlassTemplate()
            {
            }

            internal object LoadDataTemplate()
            {
                var __f = new Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                var __content = new global::Microsoft.Maui.Controls.ContentPresenter();
                var __that = new global::Microsoft.Maui.Controls.Border();
                var __nameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
                // Gives the Border its own name scope, which the value target provider also
                // receives.
                global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(__that, __nameScope);
                __f.Key = (global::System.String)"BorderGlassEffectDefaultStyle";
                var __f0 = __f;
                var __serviceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
                // The target is the Border's StyleProperty. The object array lists the Border
                // first, then parentValues.
                var __new = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { __that, }.Concat(parentValues).ToArray(), global::Microsoft.Maui.Controls.VisualElement.StyleProperty, __nameScope);
                __serviceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __new);
                __serviceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __new);
                var __nsmgr = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
                __nsmgr.Add(@"", @"http://schemas.microsoft.com/dotnet/2021/maui");
                __nsmgr.Add(@"x", @"http://schemas.microsoft.com/winfx/2009/xaml");
                // Maps the "controls" prefix to this assembly's BrilaRo.Controls namespace, so
                // types it names can be resolved.
                __nsmgr.Add(@"controls", @"clr-namespace:BrilaRo.Controls");
                // Type names in the registered prefixes resolve against the assembly that holds
                // this template.
                __serviceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsmgr, typeof(BorderGlassTemplate).Assembly));
                // Source position, used when reporting a failed lookup.
                __serviceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(695, 17)));
                var __valueProvider = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__f0).ProvideValue(__serviceProvider);
                // The cast requires the resource under that key to be a Style.
                __that.Style = (global::Microsoft.Maui.Controls.Style)__valueProvider;
                // The ContentPresenter displays the content of the control that uses this
                // template.
                __that.SetValue(global::Microsoft.Maui.Controls.Border.ContentProperty, __content);
                return __that;
            }
        }
    }
}
