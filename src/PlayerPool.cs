using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Players laid out on a grid that cycle Ready, Play and Recycle, so a new video starts on a player
/// that is ready while the last one winds down.
/// </summary>
public class PlayerPool : MonoBehaviour
{
    /// <summary>
    /// An inactive player that new players are copied from.
    /// </summary>
    public PooledPlayer prefab;
    public float recycleTime = 1f;
    public Vector2 gridSpacing;
    public Vector2Int gridSize;
    public List<PooledPlayer> readyPool = new List<PooledPlayer>();
    public List<PooledPlayer> playPool = new List<PooledPlayer>();
    public List<PooledPlayer> recyclePool = new List<PooledPlayer>();
    public List<MeshRenderer> Screens = new List<MeshRenderer>();
    public List<Speaker> Speakers = new List<Speaker>();

    /// <summary>
    /// The next grid cell that no player holds, or null when the grid is full.
    /// </summary>
    public Vector2Int? GetSpot()
    {
        var taken = readyPool.Concat(playPool).Concat(recyclePool).Select(player => player.Spot).ToList();
        for (int y = 0; y < gridSize.y; y++)
        {
            for (int x = 0; x < gridSize.x; x++)
            {
                if (!taken.Contains(new Vector2Int(x, y)))
                {
                    return new Vector2Int(x, y);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Recycles the players now playing and plays path from time on a ready one, on the pool's
    /// screens and speakers.
    /// </summary>
    public PooledPlayer PlayVideo(string path, long time)
    {
        foreach (PooledPlayer playing in playPool.ToList())
        {
            playing.StateRecycle();
        }

        PooledPlayer player = readyPool.FirstOrDefault();
        if (player == null)
        {
            player = Instantiate(prefab, transform);
            player.gameObject.SetActive(true);
            player.Setup(this);
        }
        player.Screens = Screens;
        player.Speakers = Speakers;
        player.PlayVideo(path, time);
        player.StatePlay();
        return player;
    }
}
