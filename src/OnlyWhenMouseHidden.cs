/*
 * Enables target only while the cursor is locked, rechecked every frame.
 */
using UnityEngine;

public class OnlyWhenMouseHidden : MonoBehaviour
{
    public MonoBehaviour target;
    void Update()
    {
        target.enabled = Cursor.lockState == CursorLockMode.Locked;
    }
}
