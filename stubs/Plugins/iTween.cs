// Stand-in for iTween (not its code): ValueTo with Hash arguments, run on the frame loop.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ValueTo adds an iTween component to the target. Each frame it moves a number from "from" to
/// "to" over "time" seconds (default 1) with "easetype" (linear unless easeOutQuad) and sends
/// "onupdate" with the value, as the type of "from", to "onupdatetarget" (default: the target).
/// At the end it sends the end value and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutQuad = 1,
    }

    private Hashtable args;
    private float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table.Add(args[i], args[i + 1]);
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    protected void Update()
    {
        float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        elapsed += Time.deltaTime;
        float percentage = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        bool done = percentage >= 1f - 1e-5f;
        if (done)
        {
            percentage = 1f;
        }

        float eased = percentage;
        if (args["easetype"] is EaseType && (EaseType)args["easetype"] == EaseType.easeOutQuad)
        {
            eased = -percentage * (percentage - 2f);
        }

        object from = args["from"];
        double start = Convert.ToDouble(from);
        double end = Convert.ToDouble(args["to"]);
        double current = done ? end : start + (end - start) * eased;
        object value = from is int ? (object)(int)Math.Round(current) : Convert.ChangeType(current, from.GetType());

        GameObject target = args["onupdatetarget"] as GameObject ?? gameObject;
        target.SendMessage((string)args["onupdate"], value, SendMessageOptions.DontRequireReceiver);

        if (done)
        {
            Destroy(this);
        }
    }
}
