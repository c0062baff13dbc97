/// <summary>
/// Plays the crash animation and labels shown when a money-tree fruit is collected. Awake gives the
/// animation's UITexture its own copy of the material so changes don't reach others sharing it.
/// OnScaleFinish fades each child with a UIWidget to alpha 0.2 over one second. Only the first such
/// tween calls back, and its OnFadeFinish destroys the effect half a second later.
/// </summary>
public class UI_MoneyTreeFruitEffect : UnityEngine.MonoBehaviour {

    public UITextureAnimation crashAnim_;
    public UnityEngine.GameObject childRoot_;
    public UILabel numLabel_;
    public UILabel multipleLabel_;

    void Awake() {
        UnityEngine.Material m = UnityEngine.GameObject.Instantiate(crashAnim_.uiTexture.material) as UnityEngine.Material;
        crashAnim_.uiTexture.material = null;
        crashAnim_.uiTexture.material = m;
    }

    public void Play() {
        crashAnim_.Play();
    }

    void OnScaleFinish() {
        int index = 0;
        for (int i = 0; i < childRoot_.transform.GetChildCount(); ++i) {
            UnityEngine.GameObject childObj = childRoot_.transform.GetChild(i).gameObject;
            UIWidget widget = childObj.GetComponent<UIWidget>();
            if (widget != null) {
                UnityEngine.Color colorBegin = widget.color;

                TweenColor tc = UITweener.Begin<TweenColor>(childObj, 1f);
                tc.from = colorBegin;
                colorBegin.a = 0.2f;
                tc.to = colorBegin;
                if (index == 0) {
                    tc.callWhenFinished = "OnFadeFinish";
                    tc.eventReceiver = gameObject;
                }
                ++index;
            }
        }
    }

    void OnFadeFinish() {
        UnityEngine.GameObject.Destroy(gameObject, 0.5f);
    }

} // !class
