/*
 * Runs states linked by transitions that are named by event strings. AddStateToList registers
 * states for clearing. AddTransition indexes transitions by source state and event. Start clears
 * the registered states and enters the initial one, ChangeToNextState follows a matching
 * transition, and Finish exits and stops. The state list and the transition table are kept apart,
 * so a state that is reached only through transitions is not cleared unless it was also added to
 * the list.
 */
using UnityEngine;
using System.Collections.Generic;

//状态机, 依赖于 状态 和 StateTransition，将游戏中的某些业务分成各个状态
public class StateMachine
{  
    //状态机正在运行或者结束
    enum Status
    {
        RUNNING,
        STOP,
    }
    State currentState_ = null;  //当前的状态
    State initialState_ = null; //初始状态
    //按照状态分组状态迁移
    Dictionary<State, Dictionary<string, Transition>> transitionDict_
        = new Dictionary<State, Dictionary<string, Transition>>();

    List<State> stateList_ = new List<State>();

    Status status_ = Status.STOP;


    public State CurrentState
    {
        get
        {
            return currentState_;
        }
    }

    private void ForceClear()
    {
        // Only states added with AddStateToList are cleared here; states that appear only in
        // transitions are not.
        foreach (var state in stateList_)
        {
            state.ForceClear();
        }
    }


    //重新开始，从初始状态开始
    public void Start(State initialState)
    {
        // Refused while running, so the running state's data is not cleared under it.
        if (status_ == Status.RUNNING)
        {
            LConsole.LogError("状态机正在运行，不能重启，请先调用Finish");
            return;
        }

        // The clear runs before the initial state is entered, so every registered state starts
        // from a clean state.
        ForceClear();

        initialState_ = initialState;

        LConsole.Log("状态机开始，初始状态是 ： " + initialState_.Name);

        Restart();
    }

    //重新开始，只能在你调用Finish，或者newborn变为false的时候才能调用，否则的话不能restart
    public void Restart()
    {
        if (initialState_ == null)
        {
            LConsole.LogError("状态机的初始状态不能为null");
            return;
        }

        if (status_ == Status.RUNNING)
        {
            LConsole.LogError("状态机正在运行，不能重启，请先调用Finish");
            return;
        }


        // The status is set to running before OnEnter, so an event posted from the initial state's
        // OnEnter is handled rather than ignored.
        status_ = Status.RUNNING;

        currentState_ = initialState_;
        currentState_.CallOnEnter();

    }

    //结束状态机
    public void Finish()
    {
        // OnExit runs while currentState_ still points to the state, so IsActive is still true
        // inside OnExit.
        currentState_.CallOnExit();

        var lastStateName = currentState_.Name;

        currentState_ = null;

        status_ = Status.STOP;

        LConsole.Log("状态机结束, 最后的状态是 ： " + lastStateName);
    }

    //状态转换, 当前状态只能在 transitionDict_ 找到，否则的话，出错。
    public void ChangeToNextState(string eventStr)
    {
        if (status_ == Status.STOP)
        {
            return;
        }

        // A state with no outgoing transitions logs an error and stays current.
        if ( !transitionDict_.ContainsKey(currentState_))
        {
            LConsole.LogError("没有对应的dstState, srcState : " + currentState_.Name);
            return;
        }

        //获取当前状态下的所有状态转移
        var transitions = transitionDict_[currentState_];

        //判断事件存在
        if (!transitions.ContainsKey(eventStr))
        {
            LConsole.LogError("state name : " + currentState_.Name + " 没有对应的EventStr : " + eventStr);
            return;
        }

        var dstState = transitions[eventStr].Dst;

        LConsole.Log("状态转移， src ： " + currentState_.Name + ", dst : " + dstState.Name);

        // The order is: exit the old state, switch, then enter the new one. If the new state's
        // OnEnter posts an event, the next transition runs inside this call.
        currentState_.CallOnExit();
        currentState_ = dstState;
        dstState.CallOnEnter();
    }

    //添加状态转移
    public void AddTransition(Transition transition)
    {
        if (!transitionDict_.ContainsKey(transition.Src))
        {
            transitionDict_[transition.Src] = new Dictionary<string, Transition>();
        }

        // A second transition with the same source and event replaces the earlier one.
        transitionDict_[transition.Src][transition.EventStr] = transition;
    }

    //添加状态
    public void AddStateToList(State state)
    {
        // Duplicates are not checked, so a state added twice is cleared twice.
        stateList_.Add(state);
    }
}
