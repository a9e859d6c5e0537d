/*
 * Declares an empty result type with only a parameterless constructor.
 */
using UnityEngine;

public class AdPlayResult
{
    public AdPlayResult()
    {
    }
}
