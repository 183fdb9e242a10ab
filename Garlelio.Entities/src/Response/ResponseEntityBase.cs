/*
 * IsSuccess derives from Status: 200 to 299 counts as success, so 204 passes while the default 0
 * fails.
 */
namespace Garlelio.Entities.Response
{
    public class ResponseEntityBase
    {
        public int Status { get; set; }
        public string Message { get; set; }
        public bool IsSuccess => Status >= 200 && Status < 300;
    }
}
