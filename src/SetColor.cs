using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours the Graphic on its object with the theme's ColorName, at Start and on every theme switch.
/// </summary>
public class SetColor : MonoBehaviour
{
    public string ColorName;

    void Start()
    {
        Apply();
        Theme.OnThemeSwitch += Apply;
    }

    void OnDestroy()
    {
        Theme.OnThemeSwitch -= Apply;
    }

    void Apply()
    {
        GetComponent<Graphic>().color = Theme.GetColor(ColorName);
    }
}
