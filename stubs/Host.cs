// Stand-in entry for what Unity's player and a player's fingers would do (no Unity here): advance the frame loop,
// reset the world, quit/pause, find objects by path, and click, hold, drag or tap them.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        // What the game's scripts threw (Unity logs them and goes on; so does the stand-in, and keeps them here).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        const float FrameTime = 1f / 60f;

        // Frames of 1/60 s of unscaled time (the last one shorter); Time.deltaTime = frame * Time.timeScale.
        public static void Advance(float seconds)
        {
            // Unity's frame lengths vary with load; here every frame but the last is exactly 1/60
            // s, so timings repeat.
            double left = seconds;
            while (left > 1e-6)
            {
                float dt = (float)Math.Min(FrameTime, left);
                Engine.Frame(dt);
                left -= dt;
            }
        }

        // Destroys every live object, kills the tweens, timeScale back to 1, PlayerPrefs read again from its file.
        // Registered prefabs and IgnoreLayerCollision stay.
        public static void Reset()
        {
            Engine.Reset();
            DG.Tweening.TweenRunner.KillAll();
            PlayerPrefs.Reload();
            Exceptions.Clear();
        }

        // OnApplicationQuit on every live (active) script, then PlayerPrefs.Save.
        public static void Quit()
        {
            foreach (MonoBehaviour b in Live()) Engine.SendQuit(b);
            PlayerPrefs.Save();
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Live()) Engine.SendPause(b, paused);
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Engine.AllObjects.ToArray())
                if (!go._destroyed && go.activeInHierarchy)
                    foreach (Component c in go._components)
                        if (c is MonoBehaviour b && b._awoken && !b._destroyed) list.Add(b);
            return list;
        }

        // Live root objects in creation order.
        public static List<GameObject> Roots() => Engine.Roots();

        // "Root/child/child": null when any part is missing (nothing is made).
        public static GameObject FindPath(string path) => Engine.FindPath(path);

        // Clicks, holds, drags and taps reach only active objects (a player can't touch hidden ones).
        // EventTrigger: PointerDown, PointerUp, PointerClick; then a Button's onClick (when interactable), a Toggle on.
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return;
            Send(go, EventTriggerType.PointerDown);
            Send(go, EventTriggerType.PointerUp);
            Send(go, EventTriggerType.PointerClick);
            try { PointerDispatch.ClickControls(go); }
            catch (Exception e) { Report(e); }
        }

        // PointerDown, the game runs for the given seconds, PointerUp (no click).
        public static void Hold(GameObject go, float seconds)
        {
            if (go == null || !go.activeInHierarchy) return;
            Send(go, EventTriggerType.PointerDown);
            Advance(seconds);
            Send(go, EventTriggerType.PointerUp);
        }

        // The pointer starts mid-screen and moves dy pixels up (negative: down) in ten steps, one frame each:
        // BeginDrag, Drag at each step, EndDrag.
        public static void Drag(GameObject go, float dy)
        {
            if (go == null || !go.activeInHierarchy) return;
            const int steps = 10;
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            Send(go, EventTriggerType.BeginDrag);
            for (int i = 0; i < steps; i++)
            {
                Input.mousePosition += new Vector3(0f, dy / steps, 0f);
                Send(go, EventTriggerType.Drag);
                Engine.Frame(FrameTime);
            }
            Send(go, EventTriggerType.EndDrag);
        }

        // A finger on a world object: touchCount 1 and the given selected UI object while OnMouseUp runs on the scripts
        // of the object and of its Rigidbody2D's object; then both back to none.
        public static void Tap(GameObject go, GameObject selected)
        {
            if (go == null || !go.activeInHierarchy) return;
            Input.touchCount = 1;
            EventSystem.current.currentSelectedGameObject = selected;
            try
            {
                MouseUp(go);
                Rigidbody2D rb = go.GetComponentInParent<Rigidbody2D>();
                if (rb != null && rb.gameObject != go) MouseUp(rb.gameObject);
            }
            finally
            {
                Input.touchCount = 0;
                EventSystem.current.currentSelectedGameObject = null;
            }
        }

        static void MouseUp(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour b && b._awoken && !b._destroyed) Engine.SendMouseUp(b);
        }

        static void Send(GameObject go, EventTriggerType id)
        {
            try { PointerDispatch.Send(go, id); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }
    }
}
