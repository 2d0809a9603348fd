using TMPro;
using UnityEngine;

/// <summary>
/// A line of text that shows a message for PPrefs "ShowMessageTime" seconds, then clears.
/// </summary>
public class InputLine : MonoBehaviour
{
    public TextMeshProUGUI text;
    float timer = 0;

    public void ShowMessage(string message)
    {
        timer = PPrefs.GetFloat("ShowMessageTime", 1f);
        text.text = message;
    }

    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                text.text = "";
            }
        }
    }
}
