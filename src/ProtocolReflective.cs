// A protocol message: ProtocolMessage sends its public fields.
public class ProtocolReflective
{
    public int CMD;
}
