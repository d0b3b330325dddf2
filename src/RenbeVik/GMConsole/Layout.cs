/*
 * Scope helpers for Unity's immediate-mode GUILayout. Each nested class begins a layout group or
 * changes a GUI setting when created, and undoes it in Dispose. Used in a using block, the
 * matching End call or restore runs when the block exits, even if the drawing code throws, so
 * Begin/End pairs stay balanced. A _disposed flag in each class makes a second Dispose do nothing.
 * Scopes must be disposed in reverse order of creation, as nested GUILayout groups and saved GUI
 * values require.
 */
using System;
using UnityEngine;

namespace RenbeVik.GMConsole
{
    public class Layout
    {
        public class Scroll : IDisposable
        {
            /// <summary>
            /// Set after the first Dispose so that EndScrollView runs only once for one Begin.
            /// </summary>
            bool _disposed;

            /// <summary>
            /// Private: instances come only from the ScrollView factories, which begin the scroll
            /// view and write the updated position back through ref.
            /// </summary>
            Scroll()
            {
            }

            public static Scroll ScrollView(ref Vector2 scrollPosition)
            {
                Scroll e = new Scroll();
                // The caller's scrollPosition is replaced with the value GUILayout returns.
                // Scrolling persists across frames only if the caller keeps that variable between
                // OnGUI calls.
                scrollPosition = GUILayout.BeginScrollView(scrollPosition);
                return e;
            }

            public static Scroll ScrollView(ref Vector2 scrollPosition, GUIStyle style)
            {
                Scroll e = new Scroll();
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, style);
                return e;
            }

            public static Scroll ScrollView(ref Vector2 scrollPosition, params GUILayoutOption[] options)
            {
                Scroll e = new Scroll();
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, options);
                return e;
            }

            public static Scroll ScrollView(ref Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
            {
                Scroll e = new Scroll();
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, options);
                return e;
            }

            public static Scroll ScrollView(ref Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
            {
                Scroll e = new Scroll();
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, options);
                return e;
            }

            public static Scroll ScrollView(ref Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options)
            {
                Scroll e = new Scroll();
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, background, options);
                return e;
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                GUILayout.EndScrollView();
                _disposed = true;
            }
        }

        public class SetColor : IDisposable
        {
            bool _disposed;
            readonly Color _color;

            public SetColor(Color color)
            {
                // Saves the current GUI.color before overriding it. Dispose restores this saved
                // value, not a default, so nested SetColor scopes unwind to each outer color.
                _color = GUI.color;
                GUI.color = color;
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                GUI.color = _color;
                _disposed = true;
            }
        }

        public class GUIEnabled : IDisposable
        {
            bool _disposed;
            readonly bool _enabled;

            public GUIEnabled(bool enabled)
            {
                // The previous GUI.enabled is saved. For example, a GUIEnabled(true) nested inside
                // a GUIEnabled(false) returns to false on Dispose.
                _enabled = GUI.enabled;
                GUI.enabled = enabled;
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                GUI.enabled = _enabled;
                _disposed = true;
            }
        }

        public class Horizontal : IDisposable
        {
            bool _disposed;

            public Horizontal()
            {
                // Opens a horizontal group that Dispose closes with EndHorizontal.
                GUILayout.BeginHorizontal();
            }

            public Horizontal(params GUILayoutOption[] options)
            {
                GUILayout.BeginHorizontal(options);
            }

            public Horizontal(GUIStyle style, params GUILayoutOption[] options)
            {
                GUILayout.BeginHorizontal(style, options);
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                GUILayout.EndHorizontal();
                _disposed = true;
            }
        }

        public class AlignToCenter : IDisposable
        {
            bool _disposed;

            public AlignToCenter()
            {
                // One flexible space goes before the content here and another after it in Dispose.
                // Together they split the leftover room equally, centering the content along the
                // enclosing group's axis.
                GUILayout.FlexibleSpace();
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                GUILayout.FlexibleSpace();
                _disposed = true;
            }
        }

        public class Vertical : IDisposable
        {
            bool _disposed;

            public Vertical()
            {
                GUILayout.BeginVertical();
            }

            public Vertical(params GUILayoutOption[] options)
            {
                GUILayout.BeginVertical(options);
            }

            public Vertical(GUIStyle style, params GUILayoutOption[] options)
            {
                GUILayout.BeginVertical(style, options);
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                GUILayout.EndVertical();
                _disposed = true;
            }
        }

        public class Area : IDisposable
        {
            bool _disposed;

            public Area(Rect rect)
            {
                // Places a fixed rectangle; GUILayout content drawn inside is laid out relative to
                // that rect until Dispose calls EndArea.
                GUILayout.BeginArea(rect);
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                GUILayout.EndArea();
                _disposed = true;
            }
        }
    }
}
