/*
 * Holds a notification; Started is kept as a string, so no date parsing happens here.
 */
namespace Garlelio.Entities
{
    public class NotificationEntity
    {
         public int Id { get; set; }

         public string Title { get; set; }

         public string Event { get; set; }

         public string Content { get; set; }

         public string Started { get; set; }
    }
}
