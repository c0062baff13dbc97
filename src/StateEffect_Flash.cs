/*
 * Tracks which ids still need a flash effect, plus a separate count per type id. On Start it
 * clears both collections and fills the id set from AchievementManager: the not-received lock list
 * when isLock_ is set, otherwise the not-received achievement list when isAchievement_ is set. The
 * lock case also turns on LockEventQueue pushing. After that, callers add and remove ids and type
 * counts directly, and read UniqueNumber or GetTypeCount to decide what to show.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateEffect_Flash : MonoBehaviour
{
    public bool isLock_; //是否是锁的闪光条目
    public bool isAchievement_;


    public HashSet<int> idHashSet_ = new HashSet<int>();
    public Dictionary<int, int> typeIdCountDict_ = new Dictionary<int, int>();



    void Start()
    {
        idHashSet_.Clear();
        typeIdCountDict_.Clear();

        List<int> list = null;
        // isLock_ takes priority when both flags are set. With neither flag set, list stays null
        // and both collections stay empty.
        if (isLock_)
        {
            list = AchievementManager.Instance.GetNotReceiveLockList();

            //打开闪光事件队列记录
            LockEventQueue.Instance.enablePush_ = true;
        }
        else if (isAchievement_)
        {
            list = AchievementManager.Instance.GetNotReceiveAchievementList();
        }

        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                PushId(list[i]);
            }
        }
    }












    public void PushId(int id)
    {
        if (!idHashSet_.Contains(id))
        {
            idHashSet_.Add(id);
        }
    }


    public int UniqueNumber
    {
        get
        {
            return idHashSet_.Count;
        }
    }


    public void PopId(int id)
    {
        if (idHashSet_.Contains(id))
        {
            idHashSet_.Remove(id);
        }
    }






    public void PushTypeId(int typeId)
    {
        if (!typeIdCountDict_.ContainsKey(typeId))
        {
            typeIdCountDict_[typeId] = 1;
        }
        else
        {
            typeIdCountDict_[typeId]++;
        }
    }

    public void PopTypeId(int typeId)
    {
        if (typeIdCountDict_.ContainsKey(typeId))
        {
            typeIdCountDict_[typeId]--;
            // Popping more times than pushing clamps the count at 0 instead of going negative. For
            // example, one push followed by two pops leaves 0. The key stays in the dictionary.
            if (typeIdCountDict_[typeId] < 0)
            {
                typeIdCountDict_[typeId] = 0;
            }
        }
    }



    /// <summary>
    /// A type id that was never pushed reads as 0, the same as one that was pushed and fully
    /// popped.
    /// </summary>
    public int GetTypeCount(int typeId)
    {
        if (!typeIdCountDict_.ContainsKey(typeId))
        {
            return 0;
        }


        return typeIdCountDict_[typeId];
    }
}
