/*
 * Tells whether an event carries a notification or an exception.
 */
namespace GarsaNo.Events.Enums
{
    public enum EventType
    { 
        Notification,
        Exception
    }
}
