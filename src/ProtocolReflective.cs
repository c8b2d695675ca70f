/// <summary>
/// A protocol message: ProtocolMessage sends its public fields.
/// </summary>
public class ProtocolReflective
{
    public int CMD;
}
