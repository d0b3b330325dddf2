/*
 * Two lazy singleton bases. Singleton<T> creates a plain T with new on first access, and
 * SingletonMono<T> finds a component of type T in the loaded scenes or creates a GameObject to
 * host one. In each class, Instance and instance share one static field.
 */
using UnityEngine;

namespace Evvezo.Utils {
    public abstract class Singleton<T> where T : new() {
        private static T singleton;

        public static T Instance {
            get {
                if (singleton == null)
                    singleton = new T ();
                return singleton;
            }
        }

        public static T instance {
            get {
                if (singleton == null)
                    singleton = new T ();
                return singleton;
            }
        }
        
        protected Singleton () {
        }
    }

    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour {
        private static T singleton;
        public static bool IsInstanceValid () {
            return singleton != null;
        }

        public static T Instance {
            get {
                // Outside play mode both accessors return null without searching or creating.
                if (!Application.isPlaying)
                    return null;
                    
                if (singleton == null) {
                    singleton = (T) FindObjectOfType (typeof (T));

                    // With no match, a new GameObject named like "[@PlayerDataService]" hosts the
                    // component. Unity's null check treats a destroyed object as null, so the next
                    // access searches again.
                    if (singleton == null) {
                        GameObject obj = new GameObject();
                        obj.name = "[@" + typeof(T).Name + "]";
                        singleton = obj.AddComponent<T>();
                    }
                }
                return singleton;
            }
        }

        public static T instance {
            get {
                if (!Application.isPlaying)
                    return null;
                
                if (singleton == null) {
                    singleton = (T) FindObjectOfType (typeof (T));

                    if (singleton == null) {
                        GameObject obj = new GameObject();
                        obj.name = "[@" + typeof(T).Name + "]";
                        singleton = obj.AddComponent<T>();
                    }
                }
                return singleton;
            }
        }

        /// <summary>
        /// Unity editor message sent when the component is added or reset; it renames the host
        /// object to the type name.
        /// </summary>
        void Reset () {
            gameObject.name = typeof (T).Name;
        }
    }
}
