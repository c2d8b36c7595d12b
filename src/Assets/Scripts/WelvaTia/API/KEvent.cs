public class KEvent
{   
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
