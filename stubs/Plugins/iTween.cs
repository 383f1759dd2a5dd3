// Stand-in for iTween (not its code): ValueTo with Hash arguments, run on the frame loop.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ValueTo adds an iTween component to the target. Each frame it moves a number from "from" to
/// "to" over "time" seconds (default 1) with "easetype" (linear when absent) and sends "onupdate"
/// with the value, as the type of "from", to "onupdatetarget" (default: the target). At the end it
/// sends the end value, then "oncomplete" (with "oncompleteparams") to "oncompletetarget" (default:
/// the target), and removes itself.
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
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs name/value pairs");
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table.Add(args[i], args[i + 1]);
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            string key = entry.Key as string;
            clean[key != null ? key.ToLowerInvariant() : entry.Key] = entry.Value;
        }
        if (!clean.ContainsKey("from") || !clean.ContainsKey("to") || !clean.ContainsKey("onupdate"))
        {
            throw new ArgumentException("iTween.ValueTo needs from, to and onupdate");
        }
        iTween tween = target.AddComponent<iTween>();
        tween.args = clean;
        tween.elapsed = 0f;
    }

    protected void Update()
    {
        if (args == null)
        {
            return;
        }
        float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        elapsed += Time.deltaTime;
        float percentage = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        bool done = percentage >= 1f - 1e-5f;
        if (done)
        {
            percentage = 1f;
        }

        float eased = percentage;
        if (args.ContainsKey("easetype") && args["easetype"] is EaseType && (EaseType)args["easetype"] == EaseType.easeOutQuad)
        {
            eased = -percentage * (percentage - 2f);
        }

        object from = args["from"];
        double start = Convert.ToDouble(from);
        double end = Convert.ToDouble(args["to"]);
        double current = done ? end : start + (end - start) * eased;
        object value = from is int ? (object)(int)Math.Round(current) : Convert.ChangeType(current, from.GetType());

        Send("onupdate", "onupdatetarget", value);

        if (done)
        {
            Hashtable finished = args;
            args = null;
            if (finished.ContainsKey("oncomplete"))
            {
                GameObject completeTarget = finished["oncompletetarget"] as GameObject ?? gameObject;
                string method = (string)finished["oncomplete"];
                if (finished.ContainsKey("oncompleteparams"))
                {
                    completeTarget.SendMessage(method, finished["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    completeTarget.SendMessage(method, SendMessageOptions.DontRequireReceiver);
                }
            }
            Destroy(this);
        }
    }

    private void Send(string callbackKey, string targetKey, object value)
    {
        GameObject target = args[targetKey] as GameObject ?? gameObject;
        target.SendMessage((string)args[callbackKey], value, SendMessageOptions.DontRequireReceiver);
    }
}
