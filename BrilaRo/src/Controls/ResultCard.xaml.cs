/*
 * Shows a short-lived result card. Assigning ResultType sets the error, info and success flags, a
 * localized title and the card's visibility. Making the card visible restarts a timer resolved
 * from the Prism container. When the timer ticks, the card's type and message are cleared on the
 * main thread, which runs the same change handler again and hides the card. Message must already
 * be non-empty when ResultType is set, or the card stays hidden.
 */
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Models;
using Garlelio.Localization;
using Prism.Ioc;

namespace BrilaRo.Controls;

public partial class ResultCard
{
    #region Bindable Properties
    public static readonly BindableProperty ResultTypeProperty =
    BindableProperty.Create(nameof(ResultType), typeof(ResultType), typeof(ResultCard), ResultType.NotSet, BindingMode.TwoWay, propertyChanged: OnResultTypeChanged);

    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(ResultCard), string.Empty, BindingMode.TwoWay);

    public static readonly BindableProperty MessageProperty =
        BindableProperty.Create(nameof(Message), typeof(string), typeof(ResultCard), string.Empty, BindingMode.TwoWay);

    public static readonly BindableProperty ShowProperty =
        BindableProperty.Create(nameof(Show), typeof(bool), typeof(ResultCard), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty IsErrorProperty =
        BindableProperty.Create(nameof(IsError), typeof(bool), typeof(ResultCard));

    public static readonly BindableProperty IsInfoProperty =
        BindableProperty.Create(nameof(IsInfo), typeof(bool), typeof(ResultCard));

    public static readonly BindableProperty SuccessProperty =
        BindableProperty.Create(nameof(Success), typeof(bool), typeof(ResultCard));
    #endregion

    /// <summary>
    /// Resolved once in the constructor and shared by the Show setter and ResetTimer; it drives the
    /// automatic hide.
    /// </summary>
    private readonly ITimer _timer;

    #region Public Properties
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Message
    {
        get => (string)GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    public ResultType ResultType
    {
        get => (ResultType)GetValue(ResultTypeProperty);
        set => SetValue(ResultTypeProperty, value);
    }

    public bool Show
    {
        get => (bool)GetValue(ShowProperty);
        // Stopping before starting makes each new display wait the full interval rather than the
        // time left from an earlier one. Only assignments through this setter, as in
        // OnResultTypeChanged, restart the timer; a binding that writes ShowProperty directly
        // skips it.
        set
        {
            SetValue(ShowProperty, value);
            if (value)
            {
                _timer.Stop();
                _timer.Start();
            }
        }
    }

    public bool IsError
    {
        get => (bool)GetValue(IsErrorProperty);
        set => SetValue(IsErrorProperty, value);
    }

    public bool IsInfo
    {
        get => (bool)GetValue(IsInfoProperty);
        set => SetValue(IsInfoProperty, value);
    }

    public bool Success
    {
        get => (bool)GetValue(SuccessProperty);
        set => SetValue(SuccessProperty, value);
    }
    #endregion
    public ResultCard()
    {
        InitializeComponent();
        // Each tick of the fixed 3000 interval runs ResetTimer.
        _timer = ContainerLocator.Current.Resolve<ITimer>();
        _timer.SetInterval(3000);
        _timer.Tick += (_, _) => ResetTimer();
    }

    private void ResetTimer()
    {
        // The property changes are queued to the main thread, and the timer is stopped without
        // waiting for them to finish.
        MainThread.InvokeOnMainThreadAsync(() =>
        {
            // Setting NotSet re-enters OnResultTypeChanged, which clears all three flags and sets
            // Show to false.
            ResultType = ResultType.NotSet;

            Message = string.Empty;
        });

        _timer.Stop();
    }

    /// <summary>
    /// Bindable properties call this only when the value actually changes, so assigning the current
    /// type again does not show the card again.
    /// </summary>
    private static void OnResultTypeChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is ResultCard card)
        {
            var resultType = (ResultType)newvalue;
            card.IsError = resultType == ResultType.Error;
            card.IsInfo = resultType == ResultType.Info;
            card.Success = resultType == ResultType.Success;

            // NotSet has no case, so the previous title is kept.
            switch (resultType)
            {
                case ResultType.Success:
                    card.Title = AppResources.Lbl_Success;
                    break;
                case ResultType.Info:
                    card.Title = AppResources.Lbl_Info;
                    break;
                case ResultType.Error:
                    card.Title = AppResources.Lbl_Error;
                    break;
            }

            // Example: setting Message to "Saved" and then ResultType to Success gives Show true
            // and starts the timer. Setting ResultType first, while Message is still empty, leaves
            // Show false.
            card.Show = resultType != ResultType.NotSet && !string.IsNullOrEmpty(card.Message);
        }
    }
}
