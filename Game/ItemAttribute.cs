/*
 * Serializable item stat block; Clone returns a new instance with all nine fields copied, so the
 * copy can change without altering the source.
 */
using System;

[Serializable]
public class ItemAttribute
{
    public ItemAttribute Clone()
    {
        ItemAttribute tmp = new ItemAttribute();
        tmp.speed = this.speed;
        tmp.count = this.count;
        tmp.attack = this.attack;
        tmp.defence = this.defence;
        tmp.health = this.health;
        tmp.enable = this.enable;
        tmp.useDelay = this.useDelay;
        tmp.grivate = this.grivate;
        tmp.lifeTime = this.lifeTime;
        return tmp;
    }
    /// <summary>
    /// Every field defaults to zero, or to false for enable.
    /// </summary>
    public float speed = 0;
    public float count = 0;
    public int attack = 0;
    public float defence = 0;
    public float grivate = 0;
    public int health = 0;
    public bool enable = false;
    public float useDelay = 0;
    public float lifeTime = 0;
}
