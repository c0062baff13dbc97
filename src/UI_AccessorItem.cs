/*
 * A named UI component, found by that name through UI_AccessorManager, with helpers to switch its
 * BoxCollider and its GameObject on or off.
 */
using UnityEngine;

public class UI_AccessorItem : MonoBehaviour
{
    public string accessorName_ = string.Empty;

    public bool EnableBoxCollider
    {
        get
        {
            // Looks the collider up on each access, and reports false when there is none.
            BoxCollider myCollider = this.GetComponent<BoxCollider>();
            if ( myCollider != null )
            {
                return myCollider.enabled;
            }
            else
            {
                return false;
            }
        }
        set
        {
            BoxCollider myCollider = this.GetComponent<BoxCollider>();
            if ( myCollider != null )
            {
                myCollider.enabled = value;
            }
            else
            {
                // Without a collider the setter changes nothing and only logs a warning, naming
                // accessorName_.
                LConsole.LogWarning( "此GameObject没有BoxCollider，设置enable属性没有意义 : " + this.accessorName_ );
            }

        }
    }

    public void SetGameObjectActive( bool value )
    {
        this.gameObject.SetActive( value );
    }

    private void OnPress( bool isPressed )
    {
        if ( false == isPressed )
        {
        }
    }



}
