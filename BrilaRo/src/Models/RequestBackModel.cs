/*
 * Declares a model class that holds no state and has no behavior.
 */
namespace BrilaRo.Models
{
    public class RequestBackModel
    {
        public RequestBackModel()
        {
        }
    }
}
