/// <summary>
/// How the back key behaves on the home screen, as the server's "backBtnType" sets it
/// (DataController.GetBackBtnType); Normal when the server sets nothing.
/// </summary>
public enum BackBtnType
{
	Normal = 0,
}
