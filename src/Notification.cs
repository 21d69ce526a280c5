/*
 * Plain notification record whose fields, timestamps included, are all strings.
 */
using UnityEngine;

public class notification
{
    public string id;
    public string type;
    public string status;
    public string createdAt;
    public string updatedAt;
    public string title;
    public string text;
}
