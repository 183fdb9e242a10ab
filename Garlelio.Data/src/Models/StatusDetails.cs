/*
 * Pairs a bindable Value of any type with a Tip string and an optional command. Value and Tip
 * raise change notifications; StatusCommand is a plain property that does not.
 */
namespace Garlelio.Data.Models;

using System.Windows.Input;

using ReactiveUI;

public class StatusDetails<T> : ReactiveObject
{
    #region Private Fields

    private T _value;
    private string _tip = "";

    #endregion

    #region Public Properties

    public T Value
    {
        get => this._value;
        set => this.RaiseAndSetIfChanged(ref this._value, value);
    }

    public string Tip
    {
        get => this._tip;
        set => this.RaiseAndSetIfChanged(ref this._tip, value);
    }

    public ICommand? StatusCommand { get; set; }

    #endregion
}
