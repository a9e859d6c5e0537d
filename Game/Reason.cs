/// <summary>
/// Pay reasons of the common consumption kind, cast to PayReason when a pay intent is logged
/// (LogSender.SaveIntentPayInfo); numbered past PayReason's own members.
/// </summary>
public enum Reason
{
	Pay_CommonConsume = 100,
}
