// Stand-in for the iTween animation library (namespace iTweens): ValueTo, MoveTo and ScaleTo run as
// a component on the target, advance each frame in scaled time and send "onupdate"/"oncomplete"
// to their targets by SendMessage.
using System;
using System.Collections;
using UnityEngine;

namespace iTweens
{
    public class iTween : MonoBehaviour
    {
        /// <summary>
        /// Only eight ease types exist in this stub; iTween also has others, such as spring, bounce
        /// and elastic.
        /// </summary>
        public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInExpo, easeOutExpo, easeInBack, easeOutBack }

        string kind;
        Hashtable args;
        float fromValue, toValue, time = 1f, delay, elapsed;
        Vector3 fromVector, toVector;
        EaseType ease = EaseType.easeOutExpo;
        bool islocal, begun, stopped;

        public static Hashtable Hash(params object[] args)
        {
            var table = new Hashtable();
            for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
            return table;
        }

        public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
        public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
        public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

        public static void Stop(GameObject target)
        {
            foreach (var t in target.GetComponents<iTween>()) t.Finish();
        }

        static void Launch(GameObject target, string kind, Hashtable args)
        {
            if (kind != "value")
                foreach (var old in target.GetComponents<iTween>()) if (old.kind == kind) old.Finish();
            var t = target.AddComponent<iTween>();
            t.kind = kind;
            t.args = args;
            // Keys such as speed, looptype and ignoretimescale are ignored in this stub, unlike
            // iTween.
            if (args.ContainsKey("time")) t.time = Convert.ToSingle(args["time"]);
            if (args.ContainsKey("delay")) t.delay = Convert.ToSingle(args["delay"]);
            // Only an EaseType value works here; iTween also accepts the ease type as a string
            // name.
            if (args.ContainsKey("easetype")) t.ease = (EaseType)args["easetype"];
            if (args.ContainsKey("islocal")) t.islocal = (bool)args["islocal"];
        }

        void Finish()
        {
            stopped = true;
            Destroy(this);
        }

        // Reads the start values once the delay has run out, as the tween really begins then.
        void Begin()
        {
            begun = true;
            if (kind == "value")
            {
                fromValue = Convert.ToSingle(args["from"]);
                toValue = Convert.ToSingle(args["to"]);
            }
            else if (kind == "move")
            {
                fromVector = islocal ? transform.localPosition : transform.position;
                toVector = (Vector3)args["position"];
            }
            else
            {
                fromVector = transform.localScale;
                toVector = (Vector3)args["scale"];
            }
        }

        void Update()
        {
            if (stopped) return;
            elapsed += Time.deltaTime;
            if (elapsed < delay) return;
            if (!begun) Begin();
            float t = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
            float e = Ease(ease, t);
            if (kind == "value")
            {
                if (args.ContainsKey("onupdate"))
                    Target("onupdatetarget").SendMessage((string)args["onupdate"], fromValue + (toValue - fromValue) * e);
            }
            else
            {
                Vector3 v = fromVector + (toVector - fromVector) * e;
                if (kind == "scale") transform.localScale = v;
                else if (islocal) transform.localPosition = v;
                else transform.position = v;
                if (args.ContainsKey("onupdate")) Target("onupdatetarget").SendMessage((string)args["onupdate"]);
            }
            if (t >= 1f)
            {
                Finish();
                // onupdateparams and oncompleteparams are ignored in this stub, so move and scale
                // messages carry no argument; iTween passes those values along.
                if (args.ContainsKey("oncomplete")) Target("oncompletetarget").SendMessage((string)args["oncomplete"]);
            }
        }

        GameObject Target(string key)
        {
            return args.ContainsKey(key) ? (GameObject)args[key] : gameObject;
        }

        static float Ease(EaseType type, float t)
        {
            const float s = 1.70158f;
            switch (type)
            {
                case EaseType.linear: return t;
                case EaseType.easeInQuad: return t * t;
                case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
                case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
                case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
                default: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            }
        }
    }
}
