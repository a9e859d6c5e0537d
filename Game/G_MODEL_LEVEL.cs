/// <summary>The menu's run mode (G_DataType.MODEL_LEVEL): the endless race, or the guide's first run.</summary>
public enum G_MODEL_LEVEL
{
	ENDLESS,
	GUIDE,
}
