/// <summary>
/// Pay-intent reasons beside PayReason's, logged cast to it (LogSender.SaveIntentPayInfo): a
/// purchase spent in the game's own currencies.
/// </summary>
public enum Reason
{
	Pay_CommonConsume = 100,
}
