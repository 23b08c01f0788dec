/*
 * Stores a Damage amount on a scene object; no behaviour of its own.
 */
using System;

[Serializable]
public class Chain : UnityEngine.MonoBehaviour
{
    public int Damage;
    public virtual void Main()
    {
    }
}
