/*
 * Plays a texture animation; when it finishes, invokes the optional OnFinish_ callback, then
 * destroys its own GameObject.
 */
using UnityEngine;

public class UI_MoneyTreeLoadingAnim : UnityEngine.MonoBehaviour {

    public delegate void OnFinishDelegate();

    public UITextureAnimation texAnim_;

    public OnFinishDelegate OnFinish_;

    public void Play() {
        texAnim_.Play();
        texAnim_.OnFinish = this.OnFinish;
    }

    void OnFinish() {
        if (OnFinish_ != null) {
            OnFinish_();
        }
        GameObject.Destroy(this.gameObject);
    }

} // !class
