using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseMetric : MonoBehaviour
{
    [System.NonSerialized]
    public string Output;
    public float TickRate;
    bool Active;
    public bool TickOnSwitchOnly;

    Coroutine tickRoutine;
    public string ClassType = "BaseMetric";

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    protected void Setup(System.Object self)
    {
        // Records the runtime type name, such as "ClockMetric".
        ClassType = self.GetType().ToString();
    }

    /// <summary>
    /// Runs every TickRate seconds for the component's whole life. Deactivate only pauses updates,
    /// and TickOnSwitchOnly leaves only the update made in Activate.
    /// </summary>
    IEnumerator tickEnum()
    {
        while (true)
        {
            if (Active && !TickOnSwitchOnly)
                UpdateOutput();

            yield return new WaitForSeconds(TickRate);
        }
    }

    public virtual string UpdateOutput()
    {
        return Output;
    }

    public void Activate()
    {
        Active = true;
        // The loop starts once, so repeated activation never stacks loops but still refreshes
        // output immediately.
        if (tickRoutine == null)
            tickRoutine = StartCoroutine(tickEnum());
        UpdateOutput();
    }

    public void Deactivate()
    {
        Active = false;
    }

    public void Save()
    {
        // The file is named after the GameObject.
        var path = "Settings/Metrics/" + name + ".met";
        var text = Serializer.SerializeToString(this);
        Debug.Log(text);
        Serializer.WriteTextFile(path, text);
    }
}
