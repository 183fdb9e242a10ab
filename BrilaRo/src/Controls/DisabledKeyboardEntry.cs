/*
 * Subclass of NoBorderEntry that adds no members or behavior.
 */
namespace BrilaRo.Controls
{
    public class DisabledKeyboardEntry :NoBorderEntry
    {
        public DisabledKeyboardEntry()
        {

        }
    }
}
