// Stand-in for the phone's Microsoft.Phone.Shell API: it only holds the idle detection mode
// that the game sets, as a desktop has no screen lock to switch off.
namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current = new PhoneApplicationService();

        public IdleDetectionMode UserIdleDetectionMode { get; set; }
    }
}
