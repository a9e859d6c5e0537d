/*
 * Holds a serializable set of speed, gravity and health values; Clone copies all three into a new
 * instance.
 */
using System;

[Serializable]
public class AvatarAttribute
{
    public AvatarAttribute Clone()
    {
        AvatarAttribute tmp = new AvatarAttribute();
        tmp.speed = this.speed;
        tmp.gravity = this.gravity;
        tmp.health = this.health;
        return tmp;
    }
    public float speed = 0;
    public float gravity = 0;
    public int health = 0;
}
