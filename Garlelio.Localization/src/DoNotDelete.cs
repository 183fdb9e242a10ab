/*
 * Declares an empty public class whose only member is a no-op parameterless constructor.
 */
namespace Garlelio.Localization
{
    public class DoNotDelete
    {
        public DoNotDelete()
        {
        }
    }
}
