// A small working replacement of the iTween asset, written from its one caller (ObstacleAnim), not the
// asset itself: Hash, LoopType and a linear RotateTo of localEulerAngles that starts over when it loops.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop }

    Vector3 from, to;
    float time, elapsed;
    LoopType loopType;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        Vector3 from = target.transform.localEulerAngles;
        tween.from = from;
        tween.to = new Vector3(args["x"] as float? ?? from.x, args["y"] as float? ?? from.y, args["z"] as float? ?? from.z);
        tween.time = (float)args["time"];
        tween.loopType = args["looptype"] as LoopType? ?? LoopType.none;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= time && loopType == LoopType.loop) elapsed -= time;
        transform.localEulerAngles = Vector3.Lerp(from, to, elapsed / time);
        if (elapsed >= time) Destroy(this);
    }
}
