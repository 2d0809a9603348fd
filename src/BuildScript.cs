using UnityEngine;

/// <summary>
/// The build's version and notes, set in the scene.
/// </summary>
public class BuildScript : MonoBehaviour
{
    public int majorVersion;
    public int minorVersion;
    public string buildNotes;
}
