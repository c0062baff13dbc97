/*
 * Data holder for one money tree fruit: id, times_ (default 1), and display flag.
 */
using LoveGirl;
using UnityEngine;

public class MoneyTreeFruit
{
    public int moneyTreeId_;
    public int times_ = 1;
    public bool showTimesInUI_;
}
