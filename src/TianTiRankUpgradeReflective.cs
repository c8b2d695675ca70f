/// <summary>
/// Protocol message with no fields of its own, so only its inherited CMD is sent.
/// </summary>
public class TianTiRankUpgradeReflective : ProtocolReflective
{
}
