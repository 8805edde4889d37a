// Stand-in for the iTween tweening library, not iTween itself: the calls the game's scripts make,
// each a tween that runs on its object frame by frame, with linear easing.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutQuint, easeInOutExpo }

    private string kind;
    private Hashtable args;
    private float time, elapsed, startAlpha;
    private Vector3 start;

    /// <summary>Name, value, name, value… as a table.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves to "position" over "time", then sends the object the "oncomplete" message.</summary>
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);

    /// <summary>Fades the SpriteRenderer's alpha to "alpha" over "time".</summary>
    public static void FadeTo(GameObject target, Hashtable args) => Launch(target, "fade", args);

    /// <summary>Swings the scale out by "amount" and back over "time"; again each period with "looptype" "loop".</summary>
    public static void PunchScale(GameObject target, Hashtable args) => Launch(target, "punch", args);

    private static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = Convert.ToSingle(args["time"]);
        tween.start = kind == "move" ? target.transform.position : target.transform.localScale;
        if (kind == "fade")
            tween.startAlpha = target.GetComponent<SpriteRenderer>().color.a;
        if (tween.time <= 0)
            tween.Update();
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float done = time > 0 ? Math.Min(elapsed / time, 1) : 1;
        switch (kind)
        {
            case "move":
                transform.position = Vector3.Lerp(start, (Vector3)args["position"], done);
                break;
            case "fade":
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();
                Color color = renderer.color;
                color.a = startAlpha + (Convert.ToSingle(args["alpha"]) - startAlpha) * done;
                renderer.color = color;
                break;
            case "punch":
                transform.localScale = start + (Vector3)args["amount"] * MathF.Sin(MathF.PI * (elapsed % time) / time);
                break;
        }
        if (elapsed >= time && !Equals(args["looptype"], "loop"))
        {
            if (args["oncomplete"] is string message)
                gameObject.SendMessage(message);
            Destroy(this);
        }
    }
}
