/// <summary>
/// A role's skin (table "skinattrs"): its id (the item is ItemID.SKIN + id, RoleAttr.skinIds
/// lists a role's skins by id), its grade and small logo sprites and the pay config that unlocks
/// it.
/// </summary>
public class Skin
{
	public int id;
	public string gradeSpriteName = "";
	public string smallLogo = "";
	public int unlockPayItemId;
}
