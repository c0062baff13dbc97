/*
 * Maps accessor names to UI_AccessorItem components, for lookup by name and for switching every
 * item's collider at once. The map is static and filled lazily from UI_AccessorStore's item list,
 * the first time the singleton is built or GetItem or one of the collider methods runs.
 * hasCreateDict_ is public: setting it back to false makes the next such call read the store's
 * current list again. That pass overwrites entries with the same name and keeps entries no longer
 * in the list.
 */
using System.Collections.Generic;


public class UI_AccessorManager
{
    private UI_AccessorManager()
    {
        this.VerifyCreateDict();
    }

    public static bool hasCreateDict_ = false;
    static Dictionary<string, UI_AccessorItem> accessorItemDict_ = new Dictionary<string, UI_AccessorItem>();
    private static UI_AccessorManager instance_ = null;
    public static UI_AccessorManager Instance
    {
        get
        {
            if ( instance_ == null )
            {
                instance_ = new UI_AccessorManager();
            }

            return instance_;
        }
    }
    private void VerifyCreateDict()
    {
        if ( hasCreateDict_ == false )
        {
            CreateDict();
        }
    }
    private static void CreateDict()
    {
        hasCreateDict_ = true;
        List<UI_AccessorItem> allAccessors = UI_AccessorStore.Instance.itemList_;
        for ( int i = 0; i < allAccessors.Count; i++ )
        {
            UI_AccessorItem accessorItem = allAccessors[i];
            // When two items share a name, the later one in the list replaces the earlier one.
            accessorItemDict_[accessorItem.accessorName_] = accessorItem;
        }
    }

    private void RegisterObject( UnityEngine.GameObject go )//(注意：似乎不需要进行类似C#的GetComponent搜索效率问题)我这样做是为了对象的激活与不激活 - 查看文档知道，找不到激活的对象
    {
        UI_AccessorItem item = go.GetComponent<UI_AccessorItem>();
        if ( item == null )
        {
            return;
        }
        //register的是启动的

        if ( false == accessorItemDict_.ContainsKey( item.accessorName_ ) )
        {
            accessorItemDict_[item.accessorName_] = item;
        }
    }

    /// <summary>
    /// Returns null, with a warning, for an unknown name, so callers must check the result.
    /// </summary>
    public UI_AccessorItem GetItem( string name )
    {
        VerifyCreateDict();

        if ( accessorItemDict_.ContainsKey( name ) )
        {
            return accessorItemDict_[name];
        }
        else
        {
            LConsole.LogWarning( "Accessor Item不存在 ： " + name );
            return null;
        }
    }
    /// <summary>
    /// Each item without a BoxCollider logs its own warning here, and in EnableAllBoxCollider.
    /// </summary>
    public void DisableAllBoxCollider()
    {
        VerifyCreateDict();

        foreach ( KeyValuePair<string, UI_AccessorItem> kvp in accessorItemDict_ )
        {
            kvp.Value.EnableBoxCollider = false;
        }
    }
    public void EnableAllBoxCollider()
    {
        VerifyCreateDict();

        foreach ( KeyValuePair<string, UI_AccessorItem> kvp in accessorItemDict_ )
        {
            kvp.Value.EnableBoxCollider = true;
        }
    }

    /// <summary>
    /// Does not fill the map first, so before any other call it lists nothing.
    /// </summary>
    public void ShowDebugInfo()
    {
        LConsole.Log( "调试 ShowDebugInfo" );
        foreach ( KeyValuePair<string, UI_AccessorItem> kvp in accessorItemDict_ )
        {
            LConsole.Log( "accessor 名字 ： " + kvp.Key );
        }
    }

}
