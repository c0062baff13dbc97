/*
 * Base class for states run by StateMachine. Each state keeps its name and the machine that owns
 * it, and the machine calls CallOnEnter and CallOnExit when a transition happens. Subclasses
 * override OnEnter, OnExit and ForceClear, and call PostEvent to ask for a transition or Finish to
 * stop the machine.
 */
using UnityEngine;

//状态, 依赖于 状态机StateMachine, 你只要继承此类，就可以了。
public class State
{
    protected string stateName_ = string.Empty;

    //状态机
    protected StateMachine machine_;

    //constructor
    public State(string stateName, StateMachine machine)
    {
        stateName_ = stateName;
        machine_ = machine;
    }

    //获取状态名
    public string Name
    {
        get
        {
            return stateName_;
        }
    }

    //判断是否是当前状态
    public bool IsActive
    {
        get
        {
            // This compares references, so it is true only for this exact instance. It is false
            // after the machine finishes, because CurrentState is then null.
            return this == machine_.CurrentState; 
        }
    }
    //返回状态机
    public StateMachine Machine
    {
        get { return machine_; }
    }

    /////////////////////////////一个状态迁移时，会配合如下方法//////////////////////////////////////////////

    //进入状态
    public void CallOnEnter()
    {
        OnEnter();
    }

    //离开状态
    public void CallOnExit()
    {
        OnExit();
    }

    //结束状态，即结束状态机
    protected void Finish()
    {
        machine_.Finish();
    }

    //发送事件
    protected void PostEvent(string eventStr)
    {
        // The transition runs at once, so this state's OnExit and the next state's OnEnter both
        // finish before PostEvent returns.
        machine_.ChangeToNextState(eventStr);
    }

    /////////////////////////////子类实现///////////////////////////////////////////////

    //当进入此状态执行
    protected virtual void OnEnter()
    {
    }

    //当离开此状态执行
    protected virtual void OnExit()
    {
    }
    /// <summary>
    /// StateMachine.Start calls this on each registered state before entering the initial state.
    /// </summary>
    public virtual void ForceClear()
    {

    }
}
