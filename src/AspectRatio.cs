using System;
using UnityEngine;

/// <summary>
/// A picture aspect as x : y; 0 : 0 is the free aspect, the video's own.
/// </summary>
[Serializable]
public class AspectRatio
{
    public int x;
    public int y;

    public AspectRatio()
    {
    }

    public AspectRatio(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2 ToVector2()
    {
        return new Vector2(x, y);
    }

    public override bool Equals(object obj)
    {
        AspectRatio other = obj as AspectRatio;
        return other != null && other.x == x && other.y == y;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(x, y);
    }
}
