/*
 * Holds the data for one board piece: its column, row, TypeSet type and a NeedMove count. Each
 * value has a get/set property with no checks, so any value, including a negative position, is
 * stored exactly as given.
 */
using UnityEngine;

public class PetItem
{
    int col;
    int row;
    TypeSet type;
    int needMove;

    public PetItem()
    {
    }

    public int Col
    {
        get {
            return col;
         }
        set {
            col = value;
        }
    }


    public int Row
    {
        get
        {
            return row;
        }
        set
        {
            row = value;
        }
    }

    public TypeSet Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    public int NeedMove
    {
        get
        {
            return needMove;
        }
        set
        {
            needMove = value;
        }
    }

}
