/*
 * Holds a serializable list of one move type; Ordered sorts that same list in place by ascending
 * level and returns it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AMoves<MoveType> where MoveType:AMove
{
    public List<MoveType> list = new List<MoveType>();
    
    public List<MoveType> Ordered
    {
        get
        {
            list.Sort(delegate(MoveType a, MoveType b) { return a.level.CompareTo(b.level); });
            return list;
        }
    }
}
