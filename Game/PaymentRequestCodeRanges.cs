/// <summary>
/// Request codes of the pet system's payments (PetInfImpl.StartPay): the first code of each kind.
/// PetInfImpl runs the pet system's callback for codes 170 to 220, so every kind lies there.
/// </summary>
public enum PaymentRequestCodeRanges
{
	PetSkin_Min = 170,
	UpgradeSkill_Min = 180,
	Monsters_Min = 185,
	Equipment_Min = 190,
	UpgradeShield_Min = 200,
	Bridge_Min = 210,
}
