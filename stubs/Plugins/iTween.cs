// Stand-in for iTween (tweening): ShakePosition and RotateTo, done over frames on the target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // A trailing odd argument is dropped silently here, where iTween logs an error and returns
        // null.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Random offsets within the amount each frame for the time, then back.</summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.StartCoroutine(tween.Shake(amount, time));
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        bool unscaled = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        tween.StartCoroutine(tween.Rotate((Vector3)args["rotation"], (float)args["time"], unscaled));
    }

    IEnumerator Shake(Vector3 amount, float time)
    {
        Vector3 offset = Vector3.zero;
        for (float end = Time.time + time; Time.time < end; )
        {
            Vector3 next = new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
            transform.position = transform.position - offset + next;
            offset = next;
            yield return null;
        }
        transform.position = transform.position - offset;
        Destroy(this);
    }

    IEnumerator Rotate(Vector3 to, float time, bool unscaled)
    {
        Vector3 from = transform.rotation.eulerAngles;
        for (float t = 0f; t < time; t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            float f = t / time;
            transform.rotation = Quaternion.Euler(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
            yield return null;
        }
        transform.rotation = Quaternion.Euler(to);
        Destroy(this);
    }
}
