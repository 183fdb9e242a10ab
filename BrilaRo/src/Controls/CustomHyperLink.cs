/*
 * Shows an underlined label that runs its bound ICommand when tapped, by rebuilding its tap
 * gesture each time Command changes.
 */
using System.Windows.Input;

namespace BrilaRo.Controls
{
    public class CustomHyperLink : Label
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomHyperLink), default(ICommand),
                propertyChanged: OnCommandPropertyChanged);

        public ICommand? Command
        {
            get => (ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public CustomHyperLink()
        {
            TextDecorations = TextDecorations.Underline;
        }

        private static void OnCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable != null)
            {
                if (bindable is CustomHyperLink txt)
                {
                    // A cleared Command arrives as null and is passed through as null.
                    var cmd = (ICommand)newValue;
                    txt.SetTapGesture(cmd);
                }
            }
        }

        private void SetTapGesture(ICommand command)
        {
            // Clearing first leaves one tap recognizer, so reassigning Command replaces the old
            // command instead of firing both; any other recognizers on the label are dropped too.
            GestureRecognizers.Clear();
            GestureRecognizers.Add(new TapGestureRecognizer() { Command = command });
        }
    }
}
