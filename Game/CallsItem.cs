/*
 * Plain data holder for an entry's ID, interval range and price.
 */
using UnityEngine;

public class CallsItem
{
    public int ID;
    public int minInterval;
    public int maxInterval;
    public int price;
    public void init()
    {
    }
}
