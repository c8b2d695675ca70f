/// <summary>
/// Kinds of message box; ENTER is its only member.
/// </summary>
public enum MessageBoxType
{
    ENTER,
}
