/*
 * Shows the fruit in one money-tree slot. Refresh hides it unless the slot holds a fruit with a
 * nonzero moneyTreeId_, then activates one icon from fruitObjList_ by name and sets the text.
 * PlayEffect puts a gold or diamond effect in the fruit's place and hides the fruit.
 */
using UnityEngine;

public class UI_MoneyTreeFruit : UnityEngine.MonoBehaviour {

    public UILabel descLabel_;
    public UI_MoneyTreeFruitObjList fruitObjList_;

    [HideInInspector]
    public int slotIndex_ = -1;

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Refresh() {
        if (slotIndex_ == -1) {
            Hide();
            return;
        }

        MoneyTreeFruit fruit = Player.Instance.moneyTree_.GetFruitFromSlot(slotIndex_);

        if (fruit == null) {
            Hide();
            return;
        }

        if (fruit.moneyTreeId_ == 0) {
            Hide();
            return;
        }
        Show();

        MoneyTreeConfig dcf = MoneyTreeConfig.dict_[fruit.moneyTreeId_];


        //设置icon
        for (int i = 0; i < fruitObjList_.objArray_.Length; ++i) {
            fruitObjList_.objArray_[i].SetActive(false);
        }
        int state = Player.Instance.moneyTree_.fruitState_.Value;
        string iconName = string.Empty;
        // Idle and Culture use the small icon, GrownUp and Stole the big one; any other state
        // leaves the name empty, which Contains matches on the first object.
        if (state == MoneyTree.State_Idle) {
            iconName = dcf.smallIcon_;
        } else if (state == MoneyTree.State_Culture) {
            iconName = dcf.smallIcon_;
        } else if (state == MoneyTree.State_GrownUp || state == MoneyTree.State_Stole) {
            iconName = dcf.bigIcon_;
        }

        LConsole.Log("开始比较");
        LConsole.Log("iconName : " + iconName);

        for (int i = 0; i < fruitObjList_.objArray_.Length; ++i) {
            LConsole.Log("fruitObjList_.objArray_[i].name : " + fruitObjList_.objArray_[i].name);
            // Contains is a substring match and the first hit in array order wins, so a name found
            // in several objects picks the earliest.
            if (fruitObjList_.objArray_[i].name.Contains(iconName)) {
                LConsole.Log("匹配");
                fruitObjList_.objArray_[i].SetActive(true);
                break;
            }
        }



        //设置文字
        if (fruit.showTimesInUI_) {
            string s = Localization.instance.Get(dcf.text_);
            s = s + "X" + fruit.times_;
            descLabel_.text = s;
        } else {
            string s = Localization.instance.Get(dcf.text_);
            descLabel_.text = s;
        }
    }

    public void PlayEffect(int num, float multiple) {
        MoneyTreeFruit fruit = Player.Instance.moneyTree_.GetFruitFromSlot(slotIndex_);

        if (fruit == null) {
            return;
        }

        if (fruit.moneyTreeId_ == 0) {
            return;
        }

        MoneyTreeConfig dcf = MoneyTreeConfig.dict_[fruit.moneyTreeId_];

        UnityEngine.GameObject effectObjPrefab = null;
        UnityEngine.GameObject effectObj = null;
        // Gold cost is checked before diamond; when neither is above zero no effect is made and
        // the fruit stays visible.
        if (dcf.costGold_.Value > 0) {
            effectObjPrefab = UnityEngine.Resources.Load("MoneyTree/MoneyTreeFruitEffect_Gold", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
            effectObj = UnityEngine.GameObject.Instantiate(effectObjPrefab) as UnityEngine.GameObject;
        } else if (dcf.costDiamond_.Value > 0) {
            effectObjPrefab = UnityEngine.Resources.Load("MoneyTree/MoneyTreeFruitEffect_Diamond", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
            effectObj = UnityEngine.GameObject.Instantiate(effectObjPrefab) as UnityEngine.GameObject;
        }

        if (effectObj == null) {
            return;
        }

        // The effect takes the fruit's parent and local position so it appears where the fruit
        // was.
        effectObj.transform.parent = gameObject.transform.parent;
        effectObj.transform.localPosition = gameObject.transform.localPosition;
        effectObj.transform.localScale = UnityEngine.Vector3.one;

        UI_MoneyTreeFruitEffect effect = effectObj.GetComponent<UI_MoneyTreeFruitEffect>();
        effect.numLabel_.text = num.ToString();
        // Prints with one decimal, e.g. 1.5 becomes "1.5 X ".
        effect.multipleLabel_.text = multiple.ToString("F1") + " X ";
        effect.Play();

        Hide();

        if (dcf.costDiamond_.Value > 0) {
            UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.money_tree_diamond_explode_);
        }

    }

} // !class
