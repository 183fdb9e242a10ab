/*
 * Subscribes to three events of the attached Entry and removes all three on detach. Focus hands
 * input to ShowNumpadCommand instead of the keyboard. Each text change is checked against the
 * minus and dot limits, and failing text is rolled back. Binding-context changes keep this
 * behavior's bindings aligned with the entry's.
 */
using System.Windows.Input;

namespace BrilaRo.Behaviors;

/// <summary>
/// On a numeric Entry: a tap (focus) opens the number pad through ShowNumpadCommand with ListType
/// instead of the keyboard, while IsEnabled; typed text is kept to what the field allows (no minus
/// sign unless AllowedNegative, at most AllowedNumberOfDot decimal points).
/// DefaultValuesPropertyName names the setup value the field edits; IsAutoMasterEnabled is carried for it.
/// The behavior takes the entry's binding context, so {Binding ShowNumpadCommand} resolves on the page's view model.
/// </summary>
public class ShowNumPadOnTap1 : Behavior<Entry>
{
    public static readonly BindableProperty ShowNumpadCommandProperty =
        BindableProperty.Create(nameof(ShowNumpadCommand), typeof(ICommand), typeof(ShowNumPadOnTap1));

    public static readonly BindableProperty ListTypeProperty =
        BindableProperty.Create(nameof(ListType), typeof(NumPadListType), typeof(ShowNumPadOnTap1), default(NumPadListType));

    /// <summary>
    /// Defaults to true, so the number pad opens on focus unless a page turns it off.
    /// </summary>
    public static readonly BindableProperty IsEnabledProperty =
        BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(ShowNumPadOnTap1), true);

    public static readonly BindableProperty AllowedNegativeProperty =
        BindableProperty.Create(nameof(AllowedNegative), typeof(bool), typeof(ShowNumPadOnTap1), true);

    /// <summary>
    /// Defaults to 1, so one decimal point is allowed. Setting it to 0 refuses any dot.
    /// </summary>
    public static readonly BindableProperty AllowedNumberOfDotProperty =
        BindableProperty.Create(nameof(AllowedNumberOfDot), typeof(int), typeof(ShowNumPadOnTap1), 1);

    public static readonly BindableProperty DefaultValuesPropertyNameProperty =
        BindableProperty.Create(nameof(DefaultValuesPropertyName), typeof(string), typeof(ShowNumPadOnTap1));

    public static readonly BindableProperty IsAutoMasterEnabledProperty =
        BindableProperty.Create(nameof(IsAutoMasterEnabled), typeof(bool), typeof(ShowNumPadOnTap1), false);

    public ICommand ShowNumpadCommand { get => (ICommand)GetValue(ShowNumpadCommandProperty); set => SetValue(ShowNumpadCommandProperty, value); }
    public NumPadListType ListType { get => (NumPadListType)GetValue(ListTypeProperty); set => SetValue(ListTypeProperty, value); }
    public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
    public bool AllowedNegative { get => (bool)GetValue(AllowedNegativeProperty); set => SetValue(AllowedNegativeProperty, value); }
    public int AllowedNumberOfDot { get => (int)GetValue(AllowedNumberOfDotProperty); set => SetValue(AllowedNumberOfDotProperty, value); }
    public string DefaultValuesPropertyName { get => (string)GetValue(DefaultValuesPropertyNameProperty); set => SetValue(DefaultValuesPropertyNameProperty, value); }
    public bool IsAutoMasterEnabled { get => (bool)GetValue(IsAutoMasterEnabledProperty); set => SetValue(IsAutoMasterEnabledProperty, value); }

    protected override void OnAttachedTo(Entry entry)
    {
        base.OnAttachedTo(entry);
        // Copies a context the entry already had before attach. Later changes arrive through
        // OnEntryBindingContextChanged.
        BindingContext = entry.BindingContext;
        entry.BindingContextChanged += OnEntryBindingContextChanged;
        entry.Focused += OnEntryFocused;
        entry.TextChanged += OnEntryTextChanged;
    }

    protected override void OnDetachingFrom(Entry entry)
    {
        entry.BindingContextChanged -= OnEntryBindingContextChanged;
        entry.Focused -= OnEntryFocused;
        entry.TextChanged -= OnEntryTextChanged;
        // Cleared so the behavior no longer resolves its bindings against the entry's view model
        // once detached.
        BindingContext = null;
        base.OnDetachingFrom(entry);
    }

    private void OnEntryBindingContextChanged(object sender, EventArgs e) => BindingContext = ((Entry)sender).BindingContext;

    private void OnEntryFocused(object sender, FocusEventArgs e)
    {
        // When disabled, with no command, or when CanExecute refuses ListType, focus stays and the
        // entry behaves normally.
        if (!IsEnabled || ShowNumpadCommand == null || !ShowNumpadCommand.CanExecute(ListType))
            return;
        ((Entry)sender).Unfocus();
        // Unfocus has already run, so the entry no longer holds focus, and a later tap raises
        // Focused again.
        ShowNumpadCommand.Execute(ListType);
    }

    private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
    {
        // Null text counts as empty, which has no dots and no minus, so clearing the field is
        // always accepted.
        var text = e.NewTextValue ?? string.Empty;
        // Example: with AllowedNumberOfDot 1, changing "1.2" to "1.2." gives two dots, which is
        // more than 1, so the text goes back to "1.2".
        var tooManyDots = text.Count(c => c == '.') > AllowedNumberOfDot;
        // A minus anywhere in the text counts, not only a leading one.
        var negative = !AllowedNegative && text.Contains('-');
        // Setting Text raises TextChanged again, with the old text as the new value. That pass
        // accepts it when it met the same limits before.
        if (tooManyDots || negative)
            ((Entry)sender).Text = e.OldTextValue;
    }
}
