/*
 * Order-query button on the function panel: on click it logs, records a statistic, hides the
 * function panel and shows the order panel.
 */
using UnityEngine;
using Mars;
using LuaInterface;

/// <summary>
/// Function panel上订单查询
/// </summary>
public class UI_Function_OrderButton : MonoBehaviour {

	private void OnClick()
	{
		LConsole.Log ("订单查询按钮");
        StatisticalUtils.OnEvent("function", "function_order");
		UIManager.Instance.FunctionPanel.Hide ();
		UIManager.Instance.orderPanel.Show ();
	}

	void Update ()
	{
	}
}
