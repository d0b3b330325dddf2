/// <summary>
/// A message announced on the MessageBus: its type and the data the type carries (see
/// MessageBusType).
/// </summary>
public class Message
{
    public MessageBusType type;
    public object data;

    public Message(MessageBusType type, object data)
    {
        this.type = type;
        this.data = data;
    }
}
