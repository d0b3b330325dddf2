/*
 * Two lazy singleton bases. Singleton<T> creates a T with new() on first access. SingletonMono<T>
 * finds an existing scene component or creates a GameObject to host one. In both classes Instance
 * and instance are identical accessors. Because the field is static in a generic class, each T has
 * its own stored instance.
 */
using UnityEngine;

namespace RenbeVik.GMConsole
{
    public abstract class Singleton<T> where T : new()
    {

        static T singleton;
        protected Singleton()
        {
        }

        public static T Instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new T();
                }

                return singleton;
            }
        }

        public static T instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new T();
                }

                return singleton;
            }
        }
    }

    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T singleton;

        /// <summary>
        /// Checks without creating: unlike Instance, it never searches the scene or builds an
        /// object.
        /// </summary>
        public static bool IsInstanceValid()
        {
            return singleton != null;
        }

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset, renaming its
        /// GameObject after T.
        /// </summary>
        void Reset()
        {
            name = typeof(T).Name;
        }

        public static T Instance
        {
            get
            {
                // The comparison uses UnityEngine.Object equality, so a destroyed instance counts
                // as null and is looked up or recreated.
                if (singleton == null)
                {
                    singleton = (T)FindObjectOfType(typeof(T));
                    if (singleton == null)
                    {
                        // The created object is named after the type; for a type named Foo the
                        // name is [@Foo].
                        GameObject instance = new GameObject
                        {
                            name = "[@" + typeof(T).Name + "]"
                        };
                        singleton = instance.AddComponent<T>();
                    }
                }

                return singleton;
            }
        }

        public static T instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = (T)FindObjectOfType(typeof(T));
                    if (singleton == null)
                    {
                        GameObject instance = new GameObject
                        {
                            name = "[@" + typeof(T).Name + "]"
                        };
                        singleton = instance.AddComponent<T>();
                    }
                }

                return singleton;
            }
        }
    }
}
