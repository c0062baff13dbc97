/*
 * Plain data holder for a purchasable item: id, name, price, description, kind and a usage time,
 * all exposed as read-write properties without checks.
 */
using System;


public class Goods
{
    private string id;
    private string name;
    private int price;
    private string description;
    private GoodsType type;
    private long usetime;

    /// <summary>
    /// Values start at 1: count is 1, forever 2, datetime 3 and immediate 4; a Goods built without
    /// setting Type holds 0, which matches none of them.
    /// </summary>
    public enum GoodsType
    {
		count = 1,
		forever,
		datetime,
		immediate	//立即使用
    }

    public Goods(string id)
    {
        this.id = id;
    }

    public Goods()
    {
    }

	public string Id
    {
        get { return id; }
        set { this.id = value; }
    }

    public string Name
    {
        get { return name; }
        set { this.name = value; }
    }
    
    public int Price
    {
        get { return price; }
        set { this.price = value; }
    }

	public string Description
    {
        get { return description; }
        set { this.description = value; }
    }



    public GoodsType Type
    {
        get { return type; }
        set { this.type = value; }
    }

    public long Usetime
    {
        get { return usetime; }
        set { this.usetime = value; }
    }
}
