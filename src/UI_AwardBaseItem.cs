/*
 * Base award slot that shows its mask object while first-time recharge is unfinished; subclasses
 * add their own widgets.
 */
using UnityEngine;

public class UI_AwardBaseItem : MonoBehaviour
{
    public GameObject maskSpriteObj_;
    bool isMask_ = false;
    public bool IsMask
    {
        set
        {
            isMask_ = value;
            if ( value )
            {
                maskSpriteObj_.SetActive( true );
            }
            else
            {
                maskSpriteObj_.SetActive( false );
            }
        }
        get
        {
            return isMask_;
        }
    }


    public void OnFirstTimeRechargeChange( bool isFirstTimeRechargeFinish )
    {
        // The mask is the inverse of the finished flag.
        this.IsMask = !isFirstTimeRechargeFinish;
    }
}
