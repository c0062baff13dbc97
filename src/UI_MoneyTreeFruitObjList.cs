/// <summary>
/// Holds the fruit icon objects that UI_MoneyTreeFruit activates by name.
/// </summary>
public class UI_MoneyTreeFruitObjList : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject[] objArray_;
} // !class
