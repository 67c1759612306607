/// <summary>
/// The tags EventMessageHandle keys its handlers on, by their int value. No caller names one yet.
/// </summary>
public enum MessageTag
{
}
