/*
 * Scene component that holds the UI_AccessorItem list which UI_AccessorManager indexes by name.
 * Instance is the first store to Awake; before that it is found with FindObjectOfType, and if
 * there is none it logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_AccessorStore : MonoBehaviour
{
    public List<UI_AccessorItem> itemList_ = new List<UI_AccessorItem>();

    private static UI_AccessorStore instance_ = null;
    void Awake()
    {
        // A second store's Awake leaves the first store as Instance.
        if ( instance_ == null )
        {
            instance_ = this;
        }
    }
    public static UI_AccessorStore Instance
    {
        get
        {
            if ( instance_ == null )
            {
                instance_ = (FindObjectOfType( typeof( UI_AccessorStore ) )) as UI_AccessorStore;
                if ( instance_ == null )
                {
                    LConsole.LogError( "没有UI_AccessorStore" );
                }
            }

            return instance_;
        }
    }

    public void Clear()
    {
        // Swaps in a new list, so a reference taken earlier still holds the old items, and the
        // manager's map is not touched.
        itemList_ = new List<UI_AccessorItem>();
    }
    public void Add( UI_AccessorItem item )
    {
        // Duplicates are only logged, so each item appears once in the list.
        if ( false == itemList_.Contains( item ) )
        {
            LConsole.Log( "增加UI_AccessorItem ：" + item.name );
            itemList_.Add( item );
        }
        else
        {
            LConsole.LogWarning( "UI_AccessorItem已经存在 ： " + item.name );
        }
    }


}
