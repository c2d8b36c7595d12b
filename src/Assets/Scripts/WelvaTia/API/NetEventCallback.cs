/// <summary>
/// Wraps a delegate taking a KEvent, kept in a public field for callers to invoke.
/// </summary>
public class NetEventCallback
{
    public NetEventCallback.ProcessKEventDelegate netEventCallback;

    public NetEventCallback(NetEventCallback.ProcessKEventDelegate callback)
    {
        this.netEventCallback = callback;
    }

    public delegate void ProcessKEventDelegate(KEvent kEvent);
}
