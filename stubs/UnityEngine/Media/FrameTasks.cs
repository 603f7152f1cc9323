// Not a Unity type: the per-frame task list that the time-driven stand-ins here (PlayableDirector, UniRx's Delay,
// DOTween's tweens) step on Engine.FrameUpdate, once a frame in the player loop; Engine.Reset drops every task.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class FrameTasks
    {
        static readonly List<Func<bool>> tasks = new();

        static FrameTasks()
        {
            Engine.FrameUpdate += Run;
            Engine.Resetting += tasks.Clear;
        }

        // The task runs once a frame, from the next FrameUpdate on, until it returns true.
        internal static void Add(Func<bool> task) => tasks.Add(task);

        static void Run()
        {
            foreach (var task in tasks.ToList())
            {
                bool done;
                try { done = task(); }
                catch (Exception e) { Engine.LogException(e); done = true; }
                if (done) tasks.Remove(task);
            }
        }
    }
}
