/*
 * Runs per-frame tasks for a MonoBehaviour. Each Add method queues a closure that keeps its own
 * timer from Time.deltaTime. LateUpdate calls every queued closure once a frame and drops the ones
 * that return true. AddWaitTask is AddAnimationTask with zero duration and no update action, so
 * its seconds work only as the delay, with waitingAction running until it ends.
 */
using System.Collections.Generic;//リストに必要
using UnityEngine;

// タスクリストを持つMonoBehaviour
public class L3_MonoBehaviour : MonoBehaviour
{
    // 毎フレーム呼ばれ、終わったらtrueを返すタスク
    private List<System.Func<bool>> tasks = new List<System.Func<bool>>();

    // seconds秒の間waitingActionを毎フレーム呼び、時間が来たらendActionを呼ぶ
    public void AddWaitTask(string taskName, float seconds, System.Action waitingAction, System.Action endAction)
    {
        AddAnimationTask(taskName, 0, seconds, 0, 0, 0, L3_Easing.Linear, waitingAction, null, null, endAction);
    }

    // delay秒待ってstartAction、duration秒かけてfromからtoへupdateAction、endDelay秒後にendAction
    public void AddAnimationTask(string taskName, float duration, float delay, float endDelay, float from, float to, System.Func<float, float> easing,
        System.Action waitingAction, System.Action startAction, System.Action<float> updateAction, System.Action endAction)
    {
        float time = 0;
        bool started = false;
        tasks.Add(() =>
        {
            time += Time.deltaTime;
            if (time < delay)
            {
                if (waitingAction != null) waitingAction();
                return false;
            }
            if (!started)
            {
                started = true;
                if (startAction != null) startAction();
            }
            // A duration of 0 puts the rate straight at 1. For example, with delay 0.15 and
            // duration 0.5, a time of 0.4 gives a rate of 0.5.
            float rate = duration > 0 ? System.Math.Min((time - delay) / duration, 1f) : 1f;
            if (updateAction != null) updateAction(from + (to - from) * easing(rate));
            if (time < delay + duration + endDelay) return false;
            if (endAction != null) endAction();
            return true;
        });
    }

    public void TaskAllClear()
    {
        tasks.Clear();
    }

    // サブクラスがUpdateを持っていても動くようにLateUpdateで回す
    private void LateUpdate()
    {
        // タスク内で追加・削除されてもいいようにコピーで回す
        foreach (System.Func<bool> task in tasks.ToArray())
        {
            // Contains skips tasks that were removed earlier in this same pass, for example by
            // TaskAllClear inside another task.
            if (tasks.Contains(task) && task())
            {
                tasks.Remove(task);
            }
        }
    }
}
