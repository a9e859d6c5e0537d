/// <summary>
/// Pay confirm type.
/// </summary>
public enum PayConfirmType
{
	// 无需确认
	No = -1,

	// CM , CU 弹出确认框
	All = 1,

	// 虚拟弹出框  前提。必须有 chargeId
	Virtual=2
}
