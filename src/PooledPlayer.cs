using System.Collections.Generic;
using UnityEngine;
using Rewired;
using TMPro;
using System;
using Ookii.Dialogs;
using System.IO;
using UMP;
using UnityEngine.Networking;
using SimpleJSON;
using Newtonsoft.Json;
using System.Xml.Serialization;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

/// <summary>
/// A pooled player moves Ready to Play to Recycle and back to Ready. Each transition moves it from
/// one of the owner's pool lists to the next.
/// </summary>
public class PooledPlayer : MonoBehaviour
{
    public PoolStatus Status = PoolStatus.Recycle;
    public float Age = 0f;
    public Vector2Int? Spot;
    public UniversalMediaPlayer Player;
    public AudioSource AudioSource;
    public List<MeshRenderer> Screens = new List<MeshRenderer>();
    public MeshRenderer PreviewScreen;
    public List<Speaker> Speakers { get { return AudioOutput.Speakers; } set { AudioOutput.Speakers = value; } }
    public Texture Texture;
    public PooledAudioOutput AudioOutput;
    public PlayerPool Owner;

    private void Start()
    {
        
    }

    private void Update()
    {
        Age += Time.deltaTime;
        // A recycled player returns to ready only after Owner.recycleTime seconds. Age is reset on
        // every transition, so it counts time spent in the current state.
        if (Status == PoolStatus.Recycle && Age >= Owner.recycleTime)
        {
            StateReady();
        }
        if (Status == PoolStatus.Play)
        {
            // While playing, the preview screen's texture is copied to every attached screen each
            // frame. If the texture is null, the screens keep what they last showed.
            RefreshTexture();
            if (Texture != null)
            {
                foreach (var screen in Screens)
                {
                    screen.material.mainTexture = Texture;
                }
            }
        }
    }

    public void Setup(PlayerPool owner)
    {
        Owner = owner;
        Spot = Owner.GetSpot();
        if (Spot != null)
        {
            var spot = Spot.Value;
            transform.localPosition = new Vector3(Owner.gridSpacing.x * spot.x, Owner.gridSpacing.y * spot.y, 0f);
        }
        else
        {
            // With no spot from the pool, the player sits one grid spacing left of and below the
            // origin, at grid (-1, -1).
            transform.localPosition = new Vector3(Owner.gridSpacing.x * -1, Owner.gridSpacing.y * -1, 0f);
        }

        Status = PoolStatus.Ready;
        owner.readyPool.Add(this);
    }

    public void StatePlay()
    {
        // Calls made from any other state are ignored, so this transition runs at most once per
        // cycle.
        if (Status != PoolStatus.Ready)
        {
            return;
        }

        Owner.readyPool.Remove(this);
        Owner.playPool.Add(this);
        if (Owner.playPool.Count > 1)
        {
            Debug.Log("PlayerPool has " + Owner.playPool.Count + " players playing at once.");
        }

        transform.localEulerAngles = Vector3.zero;
        Status = PoolStatus.Play;
        Age = 0f;
    }

    public void StateRecycle()
    {
        if (Status != PoolStatus.Play)
        {
            return;
        }

        Owner.playPool.Remove(this);
        Owner.recyclePool.Add(this);
        // A recycled player is tilted 30 degrees about Z. Going back to ready resets the tilt to
        // zero.
        transform.localEulerAngles = new Vector3(0, 0, 30);
        Status = PoolStatus.Recycle;
        Age = 0f;
        Player.Stop();

        AudioOutput.Speakers = null;
        // Screens stays null until StateReady creates fresh empty lists. Screens must not be added
        // to while the player is recycled.
        Screens = null;
    }

    private void StateReady()
    {
        if (Status != PoolStatus.Recycle)
        {
            return;
        }

        Owner.recyclePool.Remove(this);
        Owner.readyPool.Add(this);
        transform.localEulerAngles = Vector3.zero;
        Status = PoolStatus.Ready;
        Age = 0f;
        AudioOutput.Speakers = new List<Speaker>();
        Screens = new List<MeshRenderer>();
    }

    public Texture RefreshTexture()
    {
        Texture = PreviewScreen.material.mainTexture;
        return Texture;
    }

    public void PlayVideo(string path, long time)
    {
        Player.Path = path;
        Player.Play();
        Player.Time = time;
    }
}
