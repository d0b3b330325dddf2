// Stand-in for iTween's iTweenEvent component (namespace iTweens): a named tween with its values
// and delay, played on its own object or on the one given to SetObjectTarget.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace iTweens
{
    public class iTweenEvent : MonoBehaviour
    {
        public enum TweenType { MoveTo, ScaleTo, ValueTo }

        public string tweenName = "";
        public float delay;
        public TweenType type = TweenType.MoveTo;
        public Dictionary<string, object> Values = new Dictionary<string, object>();

        GameObject target;

        public void SetObjectTarget(GameObject go)
        {
            target = go;
        }

        public void Play()
        {
            var args = new Hashtable();
            foreach (var pair in Values) args[pair.Key] = pair.Value;
            float extra = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
            args["delay"] = delay + extra;
            var go = target != null ? target : gameObject;
            if (type == TweenType.MoveTo) iTween.MoveTo(go, args);
            else if (type == TweenType.ScaleTo) iTween.ScaleTo(go, args);
            else iTween.ValueTo(go, args);
        }
    }
}
