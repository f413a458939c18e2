/*
 * Marks a mission scene as chapter 3 through the overridden chapter property.
 */
using UnityEngine;

public class Chapter3Base : MissionSceneController 
{
    public override int chapter
    {
        get
        {
            return 3;
        }
    } 
}
