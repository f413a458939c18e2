using UnityEngine;


/// <summary>
/// No members of its own; all scene behaviour comes from Chapter1Base.
/// </summary>
public class Level8Scene : Chapter1Base 
{

}
