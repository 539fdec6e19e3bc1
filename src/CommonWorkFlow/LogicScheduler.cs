using System;
using System.Collections.Generic;

namespace CommonWorkFlow
{
    //Runs each action once after its delay in game time; GameController.Update drives it with Time.deltaTime.
    public class LogicScheduler
    {
        private class Task
        {
            public Action action;
            public double dueTime;
            public string key;
            public bool removed;
        }

        private readonly List<Task> _tasks = new List<Task>();
        private double _time;

        //a key that is pending is replaced; a null or empty key never is
        public void Schedule(Action action, float delay, string key = null)
        {
            UnSchedule(key);
            _tasks.Add(new Task { action = action, dueTime = _time + delay, key = key });
        }

        public void UnSchedule(string key)
        {
            if (string.IsNullOrEmpty(key))
                return;
            for (int i = _tasks.Count - 1; i >= 0; i--)
            {
                if (_tasks[i].key == key)
                {
                    _tasks[i].removed = true;
                    _tasks.RemoveAt(i);
                }
            }
        }

        public void Update(float dt)
        {
            _time += dt;
            //a snapshot: what a run schedules waits for a later frame
            foreach (Task task in _tasks.ToArray())
            {
                if (task.removed || task.dueTime > _time + 1e-6)
                    continue;
                _tasks.Remove(task);
                task.action();
            }
        }
    }
}
