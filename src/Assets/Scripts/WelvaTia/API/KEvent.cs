/// <summary>
/// Carries an integer event id plus an optional payload object, which the one-argument constructor
/// leaves null; the constants name three specific ids.
/// </summary>
public class KEvent
{   
    public const int EVENT_LIST_MESSAGE_RECEIVED = 1322;
    public const int EVENT_RECEIVE_XU_FROM_PLAYER = 3516;
    public const int EVENT_RECEIVE_XU_FROM_PLAYER_LISTED = 3517;
    public object dataObject;
    public int eventId;
    public KEvent(int eventId)
    {
        this.eventId = eventId;
        this.dataObject = null;
    }
    public KEvent(int eventId, object obj)
    {
        this.eventId = eventId;
        this.dataObject = obj;
    }
}
