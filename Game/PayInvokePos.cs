/// <summary>
/// Where a payment was asked for, logged with the pay intent: the locked role's alert.
/// </summary>
public enum PayInvokePos
{
	RoleLocked = 1,
}
