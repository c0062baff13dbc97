/*
 * Holds one edge of the state machine: the source state, the destination state and the event
 * string that triggers it, which StateMachine.AddTransition uses to index it.
 */
using UnityEngine;

//状态迁移，用来表示两个状态之间是如何转移的
public class Transition
{
    private State srcState_;
    private State dstState_;
    //状态迁移依赖的事件
    private string eventStr_ = string.Empty;

    //构造函数，必须输入src state, dst state, event str
    public Transition(State src, State dst, string eventStr)
    {
        // An empty or null event only logs an error; the transition is still built. A null event
        // would then make AddTransition's dictionary throw when it is used as a key.
        if (string.IsNullOrEmpty(eventStr) || eventStr == string.Empty)
        {
            LConsole.LogError("状态迁移，事件字符串不能为空");
        }

        srcState_ = src;
        dstState_ = dst;
        eventStr_ = eventStr;
    }

    public State Src
    {
        get { return srcState_;  }
    }
    public State Dst
    {
        get { return dstState_; }
    }

    public string EventStr
    {
        get { return eventStr_; }
    }
}
