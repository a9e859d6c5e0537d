/// <summary>
/// What the drop box on the map holds.
/// </summary>
public enum DropType
{
    Coin,
    Prop,
    PetGift,
    Diamond_Pay,
}
