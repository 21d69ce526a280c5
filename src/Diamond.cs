/*
 * Plain data classes; JsonUtility fills Diamond's fields by name from each store entry
 * CafeBazarShop parses.
 */
using UnityEngine;

public class Car 
{
    public string model;
    public int speed;
    public Car(string model, int speed)
    {
        this.model = model;
        this.speed = speed;
    }
}

public class Diamond
{
    public string sku;
    public string title;
    public string id;
    public int price;
    public int discount;
}
