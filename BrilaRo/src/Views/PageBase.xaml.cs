/*
 * A base page supplies a fixed header, content and footer layout, which derived pages fill and
 * drive through bindable properties. Changing TopPageMode, ContentDisplayMode or IsMenuVisible
 * raises a static callback, which casts the bindable to PageBase and forwards the new value to an
 * instance method that shows, hides or moves the named parts. The constructor applies the layout
 * for the default values itself, so a new page starts in that layout before any property changes.
 * Prism navigation calls arrive through the explicit INavigatedAware members and are passed to
 * virtual hooks.
 */
using Garlelio.Common.Enums;

namespace BrilaRo.Views;

public partial class PageBase : ContentPage, INavigatedAware
{
    #region Constructors

    /// <summary>
    /// These expose the child lists of the named containers, so derived pages place their views
    /// into the slots instead of replacing the page's Content.
    /// </summary>
    public IList<IView> PageContent => PageContentGrid.Children;
    public IList<IView> NavBarTitleContent => NavBarTitleViewStack.Children;
    public IList<IView> RightFooterContent => RightFooterStack.Children;
    public IList<IView> CenterFooterContent => CenterFooterStack.Children;

    /// <summary>
    /// TopPageMode.
    /// </summary>
    public static readonly BindableProperty TopPageModeProperty =
       BindableProperty.Create(propertyName: nameof(TopPageMode),
           returnType: typeof(PageMode),
           declaringType: typeof(PageBase),
           defaultValue: PageMode.None,
           defaultBindingMode: BindingMode.OneWay,
           validateValue: null,
           propertyChanged: OnTopPageModePropertyChanged);

    public PageMode TopPageMode
    {
        get => (PageMode)GetValue(TopPageModeProperty);
        set => SetValue(TopPageModeProperty, value);
    }

    /// <summary>
    /// ContentDisplayMode.
    /// </summary>
    public static readonly BindableProperty ContentDisplayModeProperty =
            BindableProperty.Create(propertyName: nameof(ContentDisplayMode),
                returnType: typeof(ContentDisplayMode),
                declaringType: typeof(PageBase),
                defaultValue: ContentDisplayMode.Stretch,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnContentDisplayModePropertyChanged);

    public ContentDisplayMode ContentDisplayMode
    {
        get => (ContentDisplayMode)GetValue(ContentDisplayModeProperty);
        set => SetValue(ContentDisplayModeProperty, value);
    }

    /// <summary>
    /// IsMenuVisibleProperty.
    /// </summary>
    public static readonly BindableProperty IsMenuVisibleProperty =
            BindableProperty.Create(propertyName: nameof(IsMenuVisible),
                returnType: typeof(bool),
                declaringType: typeof(PageBase),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnIsMenuVisiblePropertyChanged);

    public bool IsMenuVisible
    {
        // Convert.ToBoolean turns the stored boxed value back into a bool; the same read appears
        // in the other bool properties.
        get => Convert.ToBoolean(GetValue(IsMenuVisibleProperty));
        set => SetValue(IsMenuVisibleProperty, value);
    }

    /// <summary>
    /// ShowHeaderDividerProperty.
    /// </summary>
    public static readonly BindableProperty ShowHeaderDividerProperty =
                BindableProperty.Create(propertyName: nameof(ShowHeaderDivider),
                    returnType: typeof(bool),
                    declaringType: typeof(PageBase),
                    defaultValue: true,
                    defaultBindingMode: BindingMode.OneWay);

    public bool ShowHeaderDivider
    {
        get => Convert.ToBoolean(GetValue(ShowHeaderDividerProperty));
        set => SetValue(ShowHeaderDividerProperty, value);
    }


    /// <summary>
    /// A MAUI property-changed callback is static, so the cast recovers the page instance; a
    /// bindable that is not a PageBase is ignored.
    /// </summary>
    private static void OnTopPageModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable != null)
        {
            var view = bindable as PageBase;
            if (view != null)
            {
                var topPageMode = (PageMode)newValue;
                view.SetTopPageMode(topPageMode);
            }
        }
    }

    /// <summary>
    /// WithBackButtonProperty.
    /// </summary>
    public static readonly BindableProperty WithBackButtonProperty =
                BindableProperty.Create(propertyName: nameof(WithBackButton),
                    returnType: typeof(bool),
                    declaringType: typeof(PageBase),
                    defaultValue: true,
                    defaultBindingMode: BindingMode.OneWay,
                    propertyChanged: WithBackButtonPropertyChanged);

    public bool WithBackButton
    {
        get => Convert.ToBoolean(GetValue(WithBackButtonProperty));
        set => SetValue(WithBackButtonProperty, value);
    }


    /// <summary>
    /// Only NavigationBar shows the header menu icon; every other mode, None included, hides it.
    /// </summary>
    private void SetTopPageMode(PageMode pageMode)
    {
        if (pageMode == PageMode.NavigationBar)
            HeaderIconMenu.IsVisible = true;
        else
            HeaderIconMenu.IsVisible = false;

        // The title stack is made visible for every mode, so no mode can hide NavBarTitleContent.
        NavBarTitleViewStack.IsVisible = true;
    }

    private static void OnContentDisplayModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable != null)
        {
            var view = bindable as PageBase;
            if (view != null)
            {
                view.SetContentDisplayMode((ContentDisplayMode)newValue);
            }
        }
    }

    /// <summary>
    /// Each case moves the content grid within the root grid and sets whether the footer shows. A
    /// value that no case matches leaves both as they were.
    /// </summary>
    private void SetContentDisplayMode(ContentDisplayMode contentDisplayMode)
    {
        switch (contentDisplayMode)
        {
            // Starting at row 0 with a span of 4, the content covers rows 0 through 3, so it lies
            // under the whole header area, and the footer is hidden.
            case ContentDisplayMode.Stretch:
                {
                    Grid.SetRow(PageContentGrid, 0);
                    Grid.SetRowSpan(PageContentGrid, 4);
                    Footer.IsVisible = false;
                }
                break;

            // The content covers rows 2 and 3, below the header rows, with no footer.
            case ContentDisplayMode.MoveDown:
                {
                    Grid.SetRow(PageContentGrid, 2);
                    Grid.SetRowSpan(PageContentGrid, 2);
                    Footer.IsVisible = false;
                }
                break;

            // The content keeps only row 2, which leaves room for the footer that is now shown.
            case ContentDisplayMode.MoveDownWithFooter:
                {
                    Grid.SetRow(PageContentGrid, 2);
                    Grid.SetRowSpan(PageContentGrid, 1);
                    Footer.IsVisible = true;
                }
                break;

            // The content covers rows 1 and 2, so it moves up into the smaller header area while
            // the footer shows.
            case ContentDisplayMode.MoveToSmallHeader:
                {
                    Grid.SetRow(PageContentGrid, 1);
                    Grid.SetRowSpan(PageContentGrid, 2);
                    Footer.IsVisible = true;
                }
                break;
        }
    }

    private static void OnIsMenuVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable != null)
        {
            var view = bindable as PageBase;
            if (view != null)
            {
                bool isMenuVisible = Convert.ToBoolean(newValue);
                // While the menu is visible, the page content is hidden, and showing the content
                // again depends on IsMenuVisible going back to false.
                view.PageContentGrid.IsVisible = !isMenuVisible;
            }
        }
    }

    private static void WithBackButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable != null && bindable is PageBase view1)
        {
            Convert.ToBoolean(newValue);
        }
    }

    public PageBase()
    {
        InitializeComponent();

        // The built-in navigation bar is turned off because the page draws its own header.
        NavigationPage.SetHasNavigationBar(this, false);
        // Property-changed callbacks fire only when a value changes, so the layout for the default
        // None and Stretch values is applied here directly.
        SetTopPageMode(PageMode.None);
        SetContentDisplayMode(ContentDisplayMode.Stretch);
    }

    /// <summary>
    /// For pages built with their view model: it becomes the binding context.
    /// </summary>
    public PageBase(object viewModel) : this()
    {
        // Setting BindingContext after InitializeComponent lets the XAML bindings, and those made
        // in NumpadButton, resolve against this view model.
        BindingContext = viewModel;
    }

    /// <summary>
    /// For pages that set their header mode when built (e.g. Menu for the configuration pages).
    /// </summary>
    public PageBase(PageMode topPageMode) : this()
    {
        // This assignment goes through the bindable property, so it triggers the TopPageMode
        // callback whenever the value differs from None.
        TopPageMode = topPageMode;
    }

    #endregion

    /// <summary>
    /// A named setting of a C#-built setup page whose button opens the numpad for it while editing
    /// (the page's view model has ShowNumpadCommand and IsEdit).
    /// </summary>
    protected static View NumpadButton(Garlelio.Data.Models.NumPadListType type, string path)
    {
        // The command parameter tells the shared ShowNumpadCommand which setting the numpad is
        // meant to edit.
        var button = new Button { CommandParameter = type };
        button.SetBinding(Button.CommandProperty, "ShowNumpadCommand");
        button.SetBinding(VisualElement.IsEnabledProperty, "IsEdit");
        // The path is relative to the inherited binding context, so the button shows the setting's
        // current value.
        button.SetBinding(Button.TextProperty, path);
        // The label text is the enum member's description, and the label is placed to the left of
        // the button.
        return new HorizontalStackLayout { new Label { Text = Garlelio.Core.ToolkitBase.Data.Types.EnumHelper.GetDescription(type) }, button };
    }

    /// <summary>
    /// Prism tells the page, as it tells its view model, when it is navigated to and when it is left;
    /// pages that react override these.
    /// </summary>
    protected virtual void OnNavigatedTo(INavigationParameters parameters) { }
    protected virtual void OnNavigatingFrom(INavigationParameters parameters) { }
    /// <summary>
    /// Prism calls these explicit members, and each one passes the parameters to the matching
    /// virtual method that derived pages override.
    /// </summary>
    void INavigatedAware.OnNavigatedTo(INavigationParameters parameters) => OnNavigatedTo(parameters);
    /// <summary>
    /// OnNavigatedFrom is routed to OnNavigatingFrom, so an override of OnNavigatingFrom runs when
    /// Prism reports that the page has been navigated away from.
    /// </summary>
    void INavigatedAware.OnNavigatedFrom(INavigationParameters parameters) => OnNavigatingFrom(parameters);
}
