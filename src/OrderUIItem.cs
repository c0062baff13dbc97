/*
 * Holds references to four labels for one order row.
 */
using UnityEngine;

public class OrderUIItem : MonoBehaviour
{
    public UILabel numLabel_;
    public UILabel nameLabel_;
    public UILabel descLabel_;
    public UILabel guidLabel_;
}
