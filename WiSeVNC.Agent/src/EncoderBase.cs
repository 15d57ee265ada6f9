/// <summary>
/// A server-to-client message: its type byte and padding, then the payload the subclass writes.
/// </summary>
internal abstract class EncoderBase
{
    protected EncodingSession client;
    private readonly int messageType;
    private int padding;

    protected EncoderBase(EncodingSession _client, int _messageType)
    {
        client = _client;
        messageType = _messageType;
    }

    /// <summary>
    /// Sets the number of padding bytes after the message type.
    /// </summary>
    protected void SetPadding(int count)
    {
        padding = count;
    }

    public abstract void GetUpdate();

    public abstract void WritePayload();

    /// <summary>
    /// Writes the whole message to the session and sends it.
    /// </summary>
    public void Send()
    {
        client.writer.Write((byte)messageType);
        for (int i = 0; i < padding; i++)
        {
            client.writer.Write((byte)0);
        }
        WritePayload();
        client.writer.Flush();
    }
}
