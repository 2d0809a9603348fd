using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Debug = UnityEngine.Debug;

public class BuildNumberDisplay : MonoBehaviour
{
    private BuildScript build;
    private TextMeshProUGUI text;
    public bool showNotes = true;

    // Start is called before the first frame update
    void Start()
    {  
        build = FindObjectOfType<BuildScript>();
        text = GetComponentInChildren<TextMeshProUGUI>();
        // Shows major.minor right-aligned at size 100, with the build notes on the next line when
        // showNotes is set.
        var s = "<size=100><align=right>" + build.majorVersion + "." + build.minorVersion + "</align></size>";
        if (showNotes) {
            s += "\n" + build.buildNotes;
        }
        text.text = s;
        // The text starts hidden, and each button click toggles it.
        text.gameObject.SetActive(false);
        GetComponent<Button>().onClick.AddListener(() => text.gameObject.SetActive(!text.gameObject.activeInHierarchy));
    }

}
