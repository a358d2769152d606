/*
 * Serializable container of string lists for activity names, pictures, content, events and event
 * content.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ActivityData
{
    public List<string> Name;
    public List<string> Picture;
    public List<string> Content;
    public List<string> Event;
    public List<string> EventContent;

}
