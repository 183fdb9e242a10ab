/*
 * Carries an application name and an IP address as plain, unvalidated strings.
 */
namespace Garlelio.Entities
{
    public class MiscContextEntity
    {
        public string App { get; set; }
        public string IpAddress { get; set; }
    }
}
